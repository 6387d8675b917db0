using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Types of relation between services, seeded with their value as id.
    /// </summary>
    public enum ServiceRelatedTypeEnum
    {
        [Text("Complementar", "Complementary")]
        Complementary = 1,

        [Text("Alternativo", "Alternative")]
        Alternative = 2,
    }
}
