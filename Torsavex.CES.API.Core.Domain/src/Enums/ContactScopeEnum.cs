using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Scopes of a contact, seeded with their value as id.
    /// </summary>
    public enum ContactScopeEnum
    {
        [Text("Público", "Public")]
        Public = 1,

        [Text("Interno", "Internal")]
        Internal = 2,
    }
}
