using Torsavex.CES.API.Core.Domain.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

/// <summary>
/// Modificar instãncia em ServiceType
/// </summary>
public class ServiceTypeUpdateModel : UserRequester
{
    /// <summary>
    /// Identificador na tabela ServiceType
    /// </summary>
    [Required]
    public int? ServiceTypeId { get; set; }
    /// <summary>
    /// Lista com as descrições
    /// </summary>
    [LanguageArray(false)]
    public IEnumerable<TextModel>? Texts { get; set; }
}
