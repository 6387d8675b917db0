using Torsavex.CES.API.Core.Domain.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Recipients.Settings;

/// <summary>
/// Criar instãncia em RecipientType
/// </summary>
public class RecipientTypeCreateModel : UserRequester
{
    /// <summary>
    /// Lista com as descrições
    /// </summary>
    [Required]
    [MinLength(1)]
    [LanguageArray(true)]
    public IEnumerable<TextModel> Texts { get; set; }
}
