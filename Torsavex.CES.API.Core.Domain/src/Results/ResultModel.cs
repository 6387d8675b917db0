namespace Torsavex.CES.API.Core.Domain.Models.Results;

/// <summary>
/// Result type, identified by ResultId.
/// </summary>
public class ResultModel
{
    /// <summary>
    /// Result identifier and name.
    /// </summary>
    public int? ResultId { get; set; }
    public string? Name { get; set; }
    /// <summary>
    /// Description da entidade, consulta no SIMPLEX, conforme API - /api/entitytype_requirementresulttype
    /// </summary>
    public string? Description { get; set; }
}
