namespace Torsavex.CES.API.Core.Domain.Models.Reports;

/// <summary>
/// Service count report; grouping by organization is on by default.
/// </summary>
public class ReportServiceCountModel : UserRequester
{
    /// <summary>
    /// Identificador e versão da entidade
    /// </summary>
    public IdVersion Organization { get; set; }
    /// <summary>
    /// Indica que agrupa o resultado por entidade
    /// </summary>
    public bool? GroupByOrganization { get; set; } = true;
    /// <summary>
    /// Indica se é para agrupar por categoria de serviço
    /// </summary>
    public bool? GroupByCategory { get; set; }
    /// <summary>
    /// Pesquisar os serviços online
    /// </summary>
    public bool? FilterOnline { get; set; }
    /// <summary>
    /// Indica se é para exportar ou não. Caso seja indicado um ficheiro é devolvido um ficheiro xlx. Caso não seja indicado ou seja a false, será devolvido dados normais
    /// </summary>
    public bool? Export { get; set; }
}
