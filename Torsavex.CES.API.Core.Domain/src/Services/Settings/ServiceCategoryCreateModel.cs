using Torsavex.CES.API.Core.Domain.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

/// <summary>
/// Criar instãncia em ServiceCategory
/// </summary>
public class ServiceCategoryCreateModel : UserRequester
{
    /// <summary>
    /// Referência a categoria de serviço hierarquicamente superior
    /// </summary>
    public int? ServiceCategoryParentId { get; set; }
    /// <summary>
    /// Lista com as descrições
    /// </summary>
    [Required]
    [MinLength(1)]
    [LanguageArray(true)]
    public IEnumerable<TextModel> Texts { get; set; }
}
