using System;

namespace Torsavex.CES.API.Core.Domain.Models.Services;

/// <summary>
/// Criar novo serviço
/// </summary>
public class ServiceCreateModel: UserRequester
{
    /// <summary>
    /// Lista com as descrições
    /// </summary>
    public IEnumerable<ServiceTextsModel> Texts { get; set; }

    /// <summary>
    /// Identificador e versão da entidade que gere o serviço
    /// </summary>
    public IdVersion Organization { get; set; }
    /// <summary>
    /// Start date of the service; it has no Required attribute, so null is accepted here.
    /// </summary>
    public DateTime? StartDate { get; set; }
}
