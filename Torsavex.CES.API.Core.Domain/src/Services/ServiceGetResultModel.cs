using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Domain.Models.Legislations;
using Torsavex.CES.API.Core.Domain.Models.Recipients;
using Torsavex.CES.API.Core.Domain.Models.Refusals;
using Torsavex.CES.API.Core.Domain.Models.Requirements;
using System;
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Services;

/// <summary>
/// Modelo devolvido após a obtenção de um serviço
/// </summary>
public class ServiceGetResultModel
{
    /// <summary>
    /// ID do serviço
    /// </summary>
    public int ServiceId { get; set; }

    /// <summary>
    /// Versão do serviço
    /// </summary>
    public int ServiceVersion { get; set; }

    /// <summary>
    /// Approved version of the service, null when no version has been approved yet; it can differ
    /// from ServiceVersion when a draft is being read.
    /// </summary>
    public int? ServiceApprovedVersion
    { get; set; }

    /// <summary>
    /// Código do serviço
    /// </summary>
    public string? Code { get; set; }

    /// <summary>
    /// Identifiers below are nullable because a draft service may not have them filled in yet.
    /// </summary>
    public int? ServiceTypeId { get; set; }

    public int? ServiceCategoryId { get; set; }

    public int? ServiceSubCategoryId { get; set; }

    public int? BusinessEventId { get; set; }

    public int? LifeEventId { get; set; }

    public int? EconomicActivityId { get; set; }
    
    /// <summary>
    /// Grouping identifier, as sent in ServiceUpdateModel.GroupingId.
    /// </summary>
    public int? GroupingId { get; set; }
   

    /// <summary>
    /// Identificador e versão da entidade que gere o serviço
    /// </summary>
    public IdVersion? Organization { get; set; }

    /// <summary>
    /// Estado do registo
    /// </summary>
    public int? RecordStateTypeId { get; set; }

    /// <summary>
    /// Custo do serviço
    /// </summary>
    public string? Cost { get; set; }

    /// <summary>
    /// Estado do serviço
    /// </summary>
    public bool? ServiceActive { get; set; }

    /// <summary>
    /// Indicates whether the service is internal; null when not set.
    /// </summary>
    public bool? Internal { get; set; }

    /// <summary>
    /// Virtual channel data; IsVirtual and ProcessId are left out of the JSON when null.
    /// </summary>
    public ServiceVirtualModel? Virtual { get; set; }

    /// <summary>
    /// State support data; IsStateSupport and ProcessId are left out of the JSON when null.
    /// </summary>
    public ServiceSupportModel? StateSupport { get; set; }

    /// <summary>
    /// Generic text fields, returned as sent in ServiceUpdateModel.
    /// </summary>
    public string? Generic1 { get; set; }

    public string? Generic2 { get; set; }

    public string? Generic3 { get; set; }

    /// <summary>
    /// Start and end dates of the service; EndDate may be filled by a state change, see
    /// ServiceChangeStateModel.EndDate.
    /// </summary>
    public DateTime? StartDate { get; set; }

    public DateTime? EndDate { get; set; }

    /// <summary>
    /// Diagrama do processo
    /// </summary>
    public AttachmentModel? Diagram { get; set; }

    /// <summary>
    /// Processing time split into separate units, each one nullable.
    /// </summary>
    public ServiceProcessingTimeModel? ProcessingTime { get; set; }

    /// <summary>
    /// Associated collections; null when not loaded, as distinct from an empty list.
    /// </summary>
    public IEnumerable<LegislationModel>? Legislations { get; set; }

    public IEnumerable<ServiceRuleModel>? ServiceRules { get; set; }

    public IEnumerable<ServiceTextsModel>? Texts { get; set; }

    public IEnumerable<ServiceRelatedServicesModel>? ServiceRelated { get; set; }

    public IEnumerable<RecipientModel>? Recipients { get; set; }

    public IEnumerable<RequirementModel>? Requirements { get; set; }

    /// <summary>
    /// Record flag, kept apart from ServiceActive, which holds the service state.
    /// </summary>
    public bool Active { get; set; }

    /// <summary>
    /// Indica que já foi atualizado algum campo do serviço em relação ao último serviço aprovado
    /// </summary>
    public bool? HaveAlreadyDraft { get; set; }

    /// <summary>
    /// Data de criação do registo
    /// </summary>
    public DateTime CreatedDate { get; set; }

    /// <summary>
    /// Utilizador que criou o registo
    /// </summary>
    public string? CreatedBy { get; set; }

    /// <summary>
    /// Data da última atualização do registo
    /// </summary>
    public DateTime? UpdatedDate { get; set; }

    /// <summary>
    /// Utilizador que atualizou o registo
    /// </summary>
    public string? UpdatedBy { get; set; }

    /// <summary>
    /// Data da aprovação
    /// </summary>
    public DateTime? ApprovedDate { get; set; }

    /// <summary>
    /// Utilizador que aprovou
    /// </summary>
    public string? ApprovedBy { get; set; }
    /// <summary>
    /// Refusal type and text, filled when the service was refused with a RefusalModel.
    /// </summary>
    public int? RefusalType { get; set; }
    public string? RefusalText { get; set; }

    /// <summary>
    /// Change log lines; CompareIgnore keeps this list out of comparisons between versions.
    /// </summary>
    [CompareIgnore]
    public IList<string> ChangeLog { get; set; }
}
