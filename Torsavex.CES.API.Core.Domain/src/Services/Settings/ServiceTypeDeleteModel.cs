using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

/// <summary>
/// Eliminar instãncia em ServiceType
/// </summary>
public class ServiceTypeDeleteModel : UserRequester
{
    /// <summary>
    /// Identificador na tabela ServiceType
    /// </summary>
    [Required]
    public int? ServiceTypeId { get; set; }
}
