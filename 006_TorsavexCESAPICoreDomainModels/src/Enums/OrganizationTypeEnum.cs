using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Types of organization, seeded with their value as id.
    /// </summary>
    public enum OrganizationTypeEnum
    {
        [Text("Torrodor", "Torrodor")]
        Torrodor = 1,

        [Text("Direção sub-regional", "Director sub-region")]
        DirectorSubRegion = 2,

        [Text("Sub-região", "Sub-region")]
        SubRegion = 3,
    }
}
