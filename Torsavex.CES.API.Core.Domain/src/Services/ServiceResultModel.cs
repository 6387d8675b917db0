namespace Torsavex.CES.API.Core.Domain.Models.Services;

/// <summary>
/// Dados devolvidos em serviços
/// </summary>
public class ServiceResultModel
{
    /// <summary>
    /// Identificação do serviço
    /// </summary>
    public int ServiceId { get; set; }
    /// <summary>
    /// Versão do serviço
    /// </summary>
    public int ServiceVersion { get; set; }
    /// <summary>
    /// Versão aprovada do serviço
    /// </summary>
    public int? ServiceApprovedVersion { get; set; }
    /// <summary>
    /// Código do serviço
    /// </summary>
    public string? Code { get; set; }
    /// <summary>
    /// Nome do serviço
    /// </summary>
    public string? Name { get; set; }
    /// <summary>
    /// Abreviatura do serviço
    /// </summary>
    public string? Abreviation { get; set; }
    /// <summary>
    /// Identificador do tipo de estado do registo
    /// </summary>
    public int? RecordStateTypeId { get; set; }
    /// <summary>
    /// Tipo de estado do registo
    /// </summary>
    public string? RecordStateType { get; set; }
    /// <summary>
    /// Identificador do tipo de serviço
    /// </summary>
    public int? ServiceTypeId { get; set; }
    /// <summary>
    /// Tipo de serviço
    /// </summary>
    public string? ServiceType { get; set; }
    /// <summary>
    /// Identificador da categoria de serviço
    /// </summary>
    public int? ServiceCategoryId { get; set; }
    /// <summary>
    /// Categoria de serviço
    /// </summary>
    public string? ServiceCategory { get; set; }
    /// <summary>
    /// Identificador do acontecimento de negócio
    /// </summary>
    public int? BusinessEventId { get; set; }
    /// <summary>
    /// Acontecimento de negócio
    /// </summary>
    public string? BusinessEvent { get; set; }
    /// <summary>
    /// Identificador do evento de vida
    /// </summary>
    public int? LifeEventId { get; set; }
    /// <summary>
    /// Evento de vida
    /// </summary>
    public string? LifeEvent { get; set; }
    /// <summary>
    /// Identificador da organização
    /// </summary>
    public int? OrganizationId { get; set; }
    /// <summary>
    /// Versão da organização
    /// </summary>
    public int? OrganizationVersion { get; set; }
    /// <summary>
    /// Nome da organização
    /// </summary>
    public string? Organization { get; set; }
    /// <summary>
    /// Indica que o serviço está ativo
    /// </summary>
    public bool Active { get; set; }
    /// <summary>
    /// Subcategory name; this model returns no identifier for it.
    /// </summary>
    public string? ServiceSubCategory { get; set; }
}
