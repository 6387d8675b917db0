using Torsavex.CES.API.Core.Domain.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Recipients.Settings;

/// <summary>
/// Modificar instãncia em RecipientType
/// </summary>
public class RecipientTypeUpdateModel : UserRequester
{
    /// <summary>
    /// Identificador na tabela RecipientType
    /// </summary>
    [Required]
    public int? RecipientTypeId { get; set; }
    /// <summary>
    /// Lista com as descrições
    /// </summary>
    [LanguageArray(false)]
    public IEnumerable<TextModel>? Texts { get; set; }
}
