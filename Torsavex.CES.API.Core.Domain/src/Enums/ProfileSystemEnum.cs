using System.ComponentModel;

namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Profiles the system creates; the description is the profile name.
    /// </summary>
    public enum ProfileSystemEnum
    {
        [Description("Administrador")]
        Administrator = 1,
    }
}
