using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services;

/// <summary>
/// Ativar/Desativar serviço
/// </summary>
public class ServiceEnableDisableModel : UserRequester
{
    /// <summary>
    /// Identificador do serviço
    /// </summary>
    [Required]
    public int? ServiceId { get; set; }
    /// <summary>
    /// Versão do serviço
    /// </summary>
    [Required]
    public int? ServiceVersion { get; set; }
    /// <summary>
    /// Ativar ou desativar
    /// </summary>
    [Required]
    public bool? Enabled { get; set; }
}
