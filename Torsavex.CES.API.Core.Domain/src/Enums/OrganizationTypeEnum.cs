using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Types of organization, seeded with their value as id, with their level (an
    /// OrganizationGroupTypeEnum value) and parent type (-1 for none).
    /// </summary>
    public enum OrganizationTypeEnum
    {
        [Text("Torrodor", "Torrodor", (int)OrganizationGroupTypeEnum.Autonomous, -1)]
        Torrodor = 1,

        [Text("Direção sub-regional", "Director sub-region", (int)OrganizationGroupTypeEnum.RegionalPublicAdministration, 1)]
        DirectorSubRegion = 2,

        [Text("Sub-região", "Sub-region", (int)OrganizationGroupTypeEnum.RegionalPublicAdministration, 2)]
        SubRegion = 3,
    }
}
