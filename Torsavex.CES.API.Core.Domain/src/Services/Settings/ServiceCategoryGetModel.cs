using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

/// <summary>
/// Obter instãncia em ServiceCategory
/// </summary>
public class ServiceCategoryGetModel : UserRequester
{
    /// <summary>
    /// Identificador na tabela ServiceCategory
    /// </summary>
    [Required]
    public int? ServiceCategoryId { get; set; }
}
