using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services;

/// <summary>
/// Obter serviço
/// </summary>
public class ServiceGetModel : UserRequester
{
    /// <summary>
    /// Identificador
    /// </summary>
    [Required]
    public int? ServiceId { get; set; }
    /// <summary>
    /// Versão a pesquisar (obrigatório no caso de ser um Historico)
    /// </summary>
    [Required]
    public int? ServiceVersion { get; set; }
}
