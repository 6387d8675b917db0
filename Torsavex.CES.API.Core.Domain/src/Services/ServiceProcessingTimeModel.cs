namespace Torsavex.CES.API.Core.Domain.Models.Services;

/// <summary>
/// Tempo de processamento
/// </summary>
public class ServiceProcessingTimeModel
{
    /// <summary>
    /// Quantidade de anos
    /// </summary>
    public int? Years { get; set; }
    /// <summary>
    /// Quantidade de meses
    /// </summary>
    public int? Months { get; set; }
    /// <summary>
    /// Quantidade de dias
    /// </summary>
    public int? Days { get; set; }
    /// <summary>
    /// Quantidade de semanas
    /// </summary>
    public int? Weeks { get; set; }
    /// <summary>
    /// Quantidade de horas
    /// </summary>
    public int? Hours { get; set; }
    /// <summary>
    /// Quantidade de minutos
    /// </summary>
    public int? Minutes { get; set; }
    /// <summary>
    /// Quantidade de segundos
    /// </summary>
    public int? Seconds { get; set; }
}
