using Torsavex.CES.API.Core.Domain.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

/// <summary>
/// Modificar instãncia em ServiceGrouping
/// </summary>
public class ServiceGroupingUpdateModel : UserRequester
{
    /// <summary>
    /// Identificador na tabela ServiceGrouping
    /// </summary>
    [Required]
    public int? ServiceGroupingId { get; set; }
    /// <summary>
    /// Lista com as descrições
    /// </summary>
    [LanguageArray(false)]
    public IEnumerable<TextModel>? Texts { get; set; }
}
