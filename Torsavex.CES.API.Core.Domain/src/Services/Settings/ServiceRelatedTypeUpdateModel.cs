using Torsavex.CES.API.Core.Domain.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

/// <summary>
/// Modificar instãncia em ServiceRelatedType
/// </summary>
public class ServiceRelatedTypeUpdateModel : UserRequester
{
    /// <summary>
    /// Identificador na tabela ServiceRelatedType
    /// </summary>
    [Required]
    public int? ServiceRelatedTypeId { get; set; }
    /// <summary>
    /// Lista com as descrições
    /// </summary>
    [LanguageArray(false)]
    public IEnumerable<TextModel>? Texts { get; set; }
}
