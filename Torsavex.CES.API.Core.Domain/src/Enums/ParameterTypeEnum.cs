using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums;

/// <summary>
/// Type of a parameter's value, stored as Parameter.Unity (1 for numbers, 3 for dates, as seeded).
/// </summary>
public enum ParameterTypeEnum : byte
{
    [Text(pt: "Inteiro", en: "Integer")]
    Int = 1,

    [Text(pt: "Data", en: "Date")]
    DateTime = 3,
}
