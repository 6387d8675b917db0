using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Types of location, seeded with their value as id.
    /// </summary>
    public enum LocationTypeEnum
    {
        [Text("Sede", "Headquarters")]
        Headquarters = 1,

        [Text("Edifício", "Building")]
        Building = 2,
    }
}
