using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Types of organization, seeded with their value as id; the Text attribute also gives the
    /// type's level and its parent type (-1 for none).
    /// </summary>
    public enum OrganizationTypeEnum
    {
        [Text("Torrodor", "Torrodor", 1, -1)]
        Torrodor = 1,

        [Text("Direção sub-regional", "Director sub-region", 2, 1)]
        DirectorSubRegion = 2,

        [Text("Sub-região", "Sub-region", 3, 2)]
        SubRegion = 3,
    }
}
