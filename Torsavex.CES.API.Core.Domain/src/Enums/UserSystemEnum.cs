using System.ComponentModel;
using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums;

/// <summary>
/// Numeric values are written as FkCreatedBy on seeded rows, so existing data depends on GRAMember
/// staying 1.
/// </summary>
public enum UserSystemEnum
{
    /// <summary>Membro de outro sistema</summary>
    [Lookup]
    [Text(pt: "Membro interno", en: "Internal member")]
    [Description("GRAMember")]
    GRAMember = 1,

    /// <summary>Convidado</summary>
    [Lookup]
    [Text(pt: "Convidado", en: "Guest")]
    [Description("Guest")]
    Guest = 2,

    /// <summary>Convidado e-fatura</summary>
    [Lookup]
    [Text(pt: "Convidado e-fatura", en: "Guest e-invoice")]
    [Description("GuestE-Invoice")]
    GuestE = 3,

    /// <summary>
    /// Illegal user. Used to avoid errors in ascending / descending methods
    /// </summary>
    UnDefined = int.MaxValue,
}
