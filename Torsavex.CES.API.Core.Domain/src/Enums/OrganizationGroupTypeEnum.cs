/*
 * Numbers the organization groups, each labelled in Portuguese then English; OrganizationTypeEnum
 * passes these numbers in its Text attributes as a type's level.
 */
using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Groups of organizations, kept as a number in the organization's GroupName.
    /// </summary>
    public enum OrganizationGroupTypeEnum
    {
        /// <summary>
        /// Level of Torrodor, the only organization type with no parent (-1).
        /// </summary>
        [Text("Autónomo", "Autonomous")]
        Autonomous = 1,

        [Text("Delegado", "Delegated")]
        Delegated = 2,

        [Text("Regional", "Regional")]
        Regional = 3,

        /// <summary>
        /// Level shared by DirectorSubRegion and SubRegion.
        /// </summary>
        [Text("Administração pública regional", "Regional public administration")]
        RegionalPublicAdministration = 4,

        [Text("Autarquias locais", "Local authorities")]
        LocalAuthorities = 5,

        [Text("Assembleia legislativa", "Legislative assembly")]
        LegislativeAssembly = 6,

        [Text("Setor público empresarial regional", "Regional public business sector")]
        RegionalPublicBusinessSector = 7,
    }
}
