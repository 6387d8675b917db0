using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

/// <summary>
/// Eliminar instãncia em ServiceCategory
/// </summary>
public class ServiceCategoryDeleteModel : UserRequester
{
    /// <summary>
    /// Identificador na tabela ServiceCategory
    /// </summary>
    [Required]
    public int? ServiceCategoryId { get; set; }
}
