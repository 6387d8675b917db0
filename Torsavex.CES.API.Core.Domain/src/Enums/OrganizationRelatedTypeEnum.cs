using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Types of relation between organizations, seeded with their value as id.
    /// </summary>
    public enum OrganizationRelatedTypeEnum
    {
        [Text("Parceira", "Partner")]
        Partner = 1,

        [Text("Dependente", "Dependent")]
        Dependent = 2,
    }
}
