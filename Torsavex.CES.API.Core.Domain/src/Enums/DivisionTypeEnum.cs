using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Types of administrative division, seeded with their value as id.
    /// </summary>
    public enum DivisionTypeEnum
    {
        [Text("Ilha", "Island")]
        Island = 1,

        [Text("Concelho", "County")]
        County = 2,

        [Text("Freguesia", "Parish")]
        Parish = 3,
    }
}
