using Torsavex.CES.API.Core.Domain.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

/// <summary>
/// Modificar instãncia em ServiceCategory
/// </summary>
public class ServiceCategoryUpdateModel : UserRequester
{
    /// <summary>
    /// Identificador na tabela ServiceCategory
    /// </summary>
    [Required]
    public int? ServiceCategoryId { get; set; }

    /// <summary>
    /// Referência a categoria de serviço hierarquicamente superior
    /// </summary>
    public int? ServiceCategoryParentId { get; set; }

    /// <summary>
    /// Lista com as descrições
    /// </summary>
    [LanguageArray(false)]
    public IEnumerable<TextModel>? Texts { get; set; }
}
