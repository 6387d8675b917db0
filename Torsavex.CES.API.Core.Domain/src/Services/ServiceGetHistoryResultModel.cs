using System;

namespace Torsavex.CES.API.Core.Domain.Models.Services;

/// <summary>
/// Dados de retorno no histório
/// </summary>
public class ServiceGetHistoryResultModel
{
    /// <summary>
    /// Identificador do serviço
    /// </summary>
    public int ServiceId { get; set; }
    /// <summary>
    /// Versão da versão histórica
    /// </summary>
    public int ServiceVersion { get; set; }
    /// <summary>
    /// Data da alteração
    /// </summary>
    public DateTime ServiceApprovedDate { get; set; }
}
