using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Domain.Models.Legislations;
using Torsavex.CES.API.Core.Domain.Models.Recipients;
using Torsavex.CES.API.Core.Domain.Models.Requirements;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services;

/// <summary>
/// Modificar serviço
/// </summary>
public class ServiceUpdateModel : UserRequester
{
    /// <summary>
    /// Identificador serviço
    /// </summary>
    [Required]
    public int? ServiceId { get; set; }
    /// <summary>
    /// Versão serviço
    /// </summary>
    [Required]
    public int? ServiceVersion { get; set; }
    /// <summary>
    /// Identificação do tipo de serviço
    /// </summary>
    public int? ServiceTypeId { get; set; }
    /// <summary>
    /// Identificação da categoria do serviço
    /// </summary>
    public int? ServiceCategoryId { get; set; }
    /// <summary>
    /// Identificação do acontecimento de negócio
    /// </summary>
    public int? BusinessEventId { get; set; }
    /// <summary>
    /// Identificação do evento de vida
    /// </summary>
    public int? LifeEventId { get; set; }
    /// <summary>
    /// Identificação da atividade economica
    /// </summary>
    public int? EconomicActivityId { get; set; }
    /// <summary>
    /// Identificação do Agrupamento
    /// </summary>
    public int? GroupingId { get; set; }
    /// <summary>
    /// Identificador e versão da entidade que gere o serviço
    /// </summary>
    public IdVersion? Organization { get; set; }
    /// <summary>
    /// Data de início do serviço
    /// </summary>
    public DateTime? StartDate { get; set; }
    /// <summary>
    /// Data de fim do serviço
    /// </summary>
    public DateTime? EndDate { get; set; }
    /// <summary>
    /// Estado do serviço
    /// </summary>
    public bool ServiceActive { get; set; }
    /// <summary>
    /// Custo do serviço
    /// </summary>
    public string? Cost { get; set; }
    /// <summary>
    /// Virtual
    /// </summary>
    public ServiceVirtualModel? Virtual { get; set; }
    /// <summary>
    /// Estado
    /// </summary>
    public ServiceSupportModel? StateSupport { get; set; }
    /// <summary>
    /// Campo Generico 1
    /// </summary>
    public string? Generic1 { get; set; }
    /// <summary>
    /// Campo Generico 2
    /// </summary>
    public string? Generic2 { get; set; }
    /// <summary>
    /// Campo Generico 3
    /// </summary>
    public string? Generic3 { get; set; }
    /// <summary>
    /// Indica se o serviço é interno
    /// </summary>
    public bool? Internal { get; set; }
    /// <summary>
    /// Lista com as descrições
    /// </summary>
    [LanguageArray(false)]
    public IEnumerable<ServiceTextsModel>? Texts { get; set; }
    /// <summary>
    /// Lista dos serviços associados
    /// </summary>
    public IEnumerable<ServiceRelatedServicesModel>? ServiceRelated { get; set; }
    /// <summary>
    /// Collections of the service; these carry no validation attributes here.
    /// </summary>
    public IEnumerable<RecipientModel>? Recipients { get; set; }
    /// <summary>
    /// Business rules, each of which can point to a LegislationId.
    /// </summary>
    public IEnumerable<ServiceRuleModel>? ServiceRules { get; set; }
    /// <summary>
    /// Legislation associated with the service.
    /// </summary>
    public IEnumerable<LegislationModel>? Legislations { get; set; }
    /// <summary>
    /// Requirements, each of which can point to a RecipientId and a ResultTypeId.
    /// </summary>
    public IEnumerable<RequirementModel>? Requirements { get; set; }
    /// <summary>
    /// Diagrama do processo
    /// </summary>
    public AttachmentModel? Diagram { get; set; }
    /// <summary>
    /// Processing time split into separate units.
    /// </summary>
    public ServiceProcessingTimeModel? ProcessingTime { get; set; }
    /// <summary>
    /// Picks, among the caller's profiles, the one of the organization that manages the service.
    /// </summary>
    public bool CurrentCustomerIdCheck(ProfileModel profile) => profile.OrganizationId == Organization?.Id;
}
