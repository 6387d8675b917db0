using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Reports;

/// <summary>
/// Count of services for one entity; Organization is required.
/// </summary>
public class ReportOrganizationCountModel : UserRequester
{
    /// <summary>
    /// Identificador e versão da entidade da qual querem obter a contagem de serviços
    /// </summary>
    [Required]
    public IdVersion Organization { get; set; }
    /// <summary>
    /// Indica se é para exportar ou não. Caso seja indicado um ficheiro é devolvido um ficheiro xlx. Caso não seja indicado ou seja a false, será devolvido dados normais
    /// </summary>
    public bool? Export { get; set; }
}
