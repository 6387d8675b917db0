using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Services;

/// <summary>
/// Pesquisar serviço
/// </summary>
public class ServiceSearchModel : BaseSearch
{
    /// <summary>
    /// Código do serviço
    /// </summary>
    public string? Code { get; set; }
    /// <summary>
    /// Nome do serviço
    /// </summary>
    public string? Name { get; set; }
    /// <summary>
    /// Abreviatura do servço
    /// </summary>
    public string? Abreviation { get; set; }
    /// <summary>
    /// Record state filter; this is the only list here whose elements cannot be null.
    /// </summary>
    public List<int>? RecordStateIds { get; set; }
    /// <summary>
    /// Filter lists of nullable identifiers; a null list applies no filter.
    /// </summary>
    public List<int?>? ServiceTypeIds { get; set; }
    /// <summary>
    /// Category filter, matched against ServiceCategoryId.
    /// </summary>
    public List<int?>? ServiceCategoryIds { get; set; }
    /// <summary>
    /// Identificador e versão da organização associada.
    /// Caso não seja indicada a versão relativa ao identificador, será usada a versão aprovada, caso exista.
    /// </summary>
    public IdVersion? Organization { get; set; }

    /// <summary>
    /// Identificação do acontecimento de negócio
    /// </summary>
    public List<int?>? BusinessEventIds { get; set; }

    /// <summary>
    /// Identificação do evento de vida
    /// </summary>
    public List<int?>? LifeEventIds { get; set; }

    /// <summary>
    /// Indica se é para buscar só os ativos
    /// </summary>
    public bool? Active { get; set; } = true;
}
