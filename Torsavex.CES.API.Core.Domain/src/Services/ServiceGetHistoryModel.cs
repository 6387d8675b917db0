using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services;

/// <summary>
/// Obter histórico serviço
/// </summary>
public class ServiceGetHistoryModel : UserRequester
{
    /// <summary>
    /// Identificador do serviço
    /// </summary>
    [Required]
    public int? ServiceId { get; set; }
    /// <summary>
    /// Versão do serviço
    /// </summary>
    public int? ServiceVersion { get; set; }
}
