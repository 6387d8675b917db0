using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services;

/// <summary>
/// Eliminar serviço
/// </summary>
public class ServiceDeleteModel : UserRequester
{
    /// <summary>
    /// Identificador do serviço
    /// </summary>
    [Required]
    public int? ServiceId { get; set; }
    /// <summary>
    /// Versão do serviço (A versão aprovada não pode ser eliminada)
    /// </summary>
    [Required]
    public int? ServiceVersion { get; set; }
}
