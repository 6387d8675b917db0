namespace Torsavex.CES.API.Core.Domain.Models.Services;

/// <summary>
/// Regra de negocio
/// </summary>
public class ServiceRuleModel
{
    /// <summary>
    /// Identificador da regra
    /// </summary>
    public int? ServiceRuleId { get; set; }
    /// <summary>
    /// Nome
    /// </summary>
    public string? Name { get; set; }
    /// <summary>
    /// Descrição
    /// </summary>
    public string? Description { get; set; }
    /// <summary>
    /// Associação com regra legislativa
    /// </summary>
    public int? LegislationId { get; set; }
}
