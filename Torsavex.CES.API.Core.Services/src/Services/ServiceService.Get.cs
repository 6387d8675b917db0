/*
 * Loads one active, non-deleted version of a service, checks that the caller may see it, and
 * returns it as a ServiceGetResultModel inside a GenericApiResponse. GetAsync reads the caller's
 * profiles from the cache first, then loads the service together with every related row the
 * mapping reads. It returns an error code and stops at the first failed step: profile lookup,
 * service lookup, then the permission check. The static helpers at the end turn the loaded child
 * rows into result models, and they only read the navigations that the query included.
 */
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Users;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Domain.Models.Legislations;
using Torsavex.CES.API.Core.Domain.Models.Recipients;
using Torsavex.CES.API.Core.Domain.Models.Requirements;
using Torsavex.CES.API.Core.Domain.Models.Services;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.Core.Services.Interfaces.Services;
using Torsavex.Export;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data.Entities;
using System.Linq;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Services
{
    /// <summary>
    /// Class representing operations over table Service
    /// </summary>
    public partial class ServiceService : Interfaces.Services.IServiceService
    {
        /// <summary>
        /// Failures come back as error codes in the response, not as exceptions, so callers must
        /// check the response code before reading Data.
        /// </summary>
        public async Task<GenericApiResponse> GetAsync(ServiceGetModel model)
        {
            // The cache key joins the user id and username with no separator, so id 7 and username
            // "ana" give "7ana". Item1 of the result is the lookup status and Item2 holds the
            // profiles used by the permission check.
            var profiles = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");

            // Any status other than Success ends the request here, before the database is queried.
            if (profiles.Item1 != ErrorCodes.Success)
            {
                return new GenericApiResponse(ErrorCodes.OperationFailedForUser);
            }

            // The row is matched on the composite key (service id and version) and must also be
            // active and not deleted, so an inactive or deleted version counts as not found.
            // Requirements is included once for each ThenInclude chain because each chain follows
            // only one path below it.
            var service = await serviceRepository.Select()
                .Include(x => x.FkOrganizationParent)
                .Include(x => x.FkServiceCategory)
                .Include(x => x.ServiceTexts)
                .Include(x => x.ServiceRelateds)
                .ThenInclude(x => x.FkServiceRelatedType).ThenInclude(x => x.ServiceRelatedTypeTexts)
                .Include(x => x.Recipients)
                .ThenInclude(x => x.FkRecipientType)
                .ThenInclude(x => x.RecipientTypeTexts)
                .Include(x => x.FkDiagramAttachment)
                .Include(x => x.ServicesServiceRules)
                .ThenInclude(x => x.FkServiceRule)
                .Include(x => x.ServicesLegislations)
                .ThenInclude(x => x.FkLegislation)
                .Include(x => x.Requirements)
                .ThenInclude(x => x.RequirementTexts)
                .Include(x => x.Requirements)
                .ThenInclude(x => x.FkDocumentAttachment)
                .Include(x => x.Requirements)
                .ThenInclude(x => x.FkDocumentRelatedAttachment)
                .Include(x => x.Requirements)
                .ThenInclude(x => x.FkResultType)
                .ThenInclude(x => x.ResultTypeTexts)
                .Include(x => x.ServicesLegislations)
                .ThenInclude(x => x.FkLegislation)
                .Include(x => x.ServiceVirtual)
                .Include(x => x.ServiceSupport)
                .Include(x => x.ServicesOrganizations)
                .ThenInclude(x => x.FkOrganizationParent)
                .Include(x => x.FkApprovedByNavigation)
                .Include(x => x.ServiceRefusals)
                .Include(x => x.FkCreatedByNavigation)
                .Include(x => x.FkUpdatedByNavigation)
                .FirstOrDefaultAsync(x => x.PkServiceId == model.ServiceId && x.PkServiceVersion == model.ServiceVersion && !x.Deleted && x.Active);

            // A missing, inactive or deleted version all lead to ServiceNotFound.
            if (service == null)
            {
                return new GenericApiResponse(ErrorCodes.ServiceNotFound);
            }

            // The permission check needs the loaded entity, so it runs after the lookup. A service
            // that exists but is not visible to this user returns AccessDeniedPermissions, not
            // ServiceNotFound.
            if (!PermissionsHelper.HasServicePermission(service, model.UserIdentity.Id, profiles.Item2))
            {
                return new GenericApiResponse(ErrorCodes.AccessDeniedPermissions);
            }

            var response = new GenericApiResponse(ErrorCodes.Success);

            // The category pair depends on whether the loaded category has a parent. A category
            // with id 12 and parent 3 gives ServiceCategoryId 3 and ServiceSubCategoryId 12, while
            // a top-level category with id 5 gives 5 and null. The child collections are mapped
            // with lazy Select calls over rows already in memory. HaveAlreadyDraft runs a second
            // query over every version with the same service id, including this one, looking for a
            // Draft, Submitted, PendingApproval or Refused state. Refusal type and text both come
            // from the first loaded refusal row, and the query sets no order on it. Unlike
            // UpdatedBy and ApprovedBy, CreatedBy reads the creator's username without a
            // null-conditional.
            var data = new ServiceGetResultModel
            {
                ServiceId = service.PkServiceId,
                ServiceVersion = service.PkServiceVersion,
                ServiceApprovedVersion = service.ApprovedVersion,
                Code = service.Code,
                StartDate = service.StartDate,
                RecordStateTypeId = service.FkRecordStateTypeId,
                ServiceTypeId = service.FkServiceTypeId,
                ServiceCategoryId = service.FkServiceCategory?.FkServiceCategoryParentId ?? service.FkServiceCategory?.PkServiceCategoryId,
                ServiceSubCategoryId = service.FkServiceCategory?.FkServiceCategoryParentId != null ? service.FkServiceCategory?.PkServiceCategoryId : null,
                BusinessEventId = service.FkBusinessEventId,
                EconomicActivityId = service.FkEconomicActivityId,
                LifeEventId = service.FkLifeEventId,
                GroupingId = service.FkServiceGroupingId,
                EndDate = service.EndDate,
                Generic1 = service.Generic1,
                Generic2 = service.Generic2,
                Generic3 = service.Generic3,
                Internal = service.ServiceInternal,
                Cost = service.Cost,
                Virtual = service.ServiceVirtual == null ? null : new ServiceVirtualModel()
                {
                    IsVirtual = service.ServiceVirtual.Virtual,
                    Url = service.ServiceVirtual.Url,
                    ExternalSystemId = service.ServiceVirtual.ExternalSystemId,
                    ProcessId = service.ServiceVirtual.ProcessId,
                    CanExecutedByThirdParty = service.ServiceVirtual.CanExecutedByThirdParty
                },
                StateSupport = service.ServiceSupport == null ? null : new ServiceSupportModel()
                {
                    IsStateSupport = service.ServiceSupport.StateSupport,
                    Url = service.ServiceSupport.Url,
                    ExternalSystemId = service.ServiceSupport.ExternalSystemId,
                    ProcessId = service.ServiceSupport.ProcessId
                },
                Active = service.Active,
                Organization = service.FkOrganizationParent != null ? new IdVersion(service.FkOrganizationParent.PkOrganizationId, service.FkOrganizationParent.PkOrganizationVersion) : null,
                ServiceActive = service.ServiceActive,
                Texts = service.ServiceTexts?.Select(t => new ServiceTextsModel()
                {
                    Name = t.Name,
                    Abreviation = t.Abreviation,
                    Description = t.Description,
                    VersionComments = t.VersionComments,
                    ServiceProcedure = t.ServiceProcedure,
                    Keywords = t.Keywords,
                    Language = t.Language
                }),
                ServiceRelated = service.ServiceRelateds?.Select(GetRelateds),
                Recipients = service.Recipients?.Select(GetRecipients),
                Diagram = service.FkDiagramAttachment == null ? null : new AttachmentModel()
                {
                    Id = service.FkDiagramAttachmentId,
                    Name = service.FkDiagramAttachment?.Name,
                    Mime = service.FkDiagramAttachment?.Mime,
                    Size = service.FkDiagramAttachment?.Size
                },
                ProcessingTime = new ServiceProcessingTimeModel()
                {
                    Years = service.ProcessingTimeYears,
                    Months = service.ProcessingTimeMonths,
                    Days = service.ProcessingTimeDays,
                    Weeks = service.ProcessingTimeWeeks,
                    Hours = service.ProcessingTimeHours,
                    Minutes = service.ProcessingTimeMinutes,
                    Seconds = service.ProcessingTimeSeconds
                },
                ServiceRules = service.ServicesServiceRules?.Select(GetServiceRules),
                Legislations = service.ServicesLegislations?.Select(GetLegislations),
                Requirements = service.Requirements?.Select(GetRequirements),
                HaveAlreadyDraft = await serviceRepository.AnyAsync(l => l.PkServiceId == service.PkServiceId &&
                    (l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Draft
                    || l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Submitted
                    || l.FkRecordStateTypeId == (int)RecordStateTypeEnum.PendingApproval
                    || l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Refused)),
                CreatedDate = service.Created,
                CreatedBy = service.FkCreatedByNavigation.Username,
                UpdatedDate = service.Updated,
                UpdatedBy = service.FkUpdatedByNavigation?.Username,
                ApprovedDate = service.ApprovedDate,
                ApprovedBy = service.FkApprovedByNavigation?.Username,
                RefusalType = service.ServiceRefusals.FirstOrDefault()?.FkRefusalTypeId,
                RefusalText = service.ServiceRefusals.FirstOrDefault()?.Description
            };

            // Data is set only after the whole model, including the draft query, has been built.
            response.Data = data;

            return response;
        }

        // Projections of the loaded child rows into the result model. Names come from the rows'
        // own name columns, which hold the Portuguese text.
        private static ServiceRelatedServicesModel GetRelateds(ServiceRelated related) => new()
        {
            ServiceId = related.FkServiceId,
            ServiceRelatedTypeId = related.FkServiceRelatedTypeId,
            ServiceRelatedTypeName = related.FkServiceRelatedType?.Name
        };

        /// <summary>
        /// RecipientType comes from the type row's own Name column and is null when the recipient
        /// has no type row loaded. RecipientTypeId still comes from the foreign key.
        /// </summary>
        private static RecipientModel GetRecipients(Data.Entities.Recipients.Recipient recipient) => new()
        {
            RecipientId = recipient.PkRecipientId,
            Name = recipient.Name,
            Description = recipient.Description,
            InformationLevel = recipient.InformationLevel,
            RecipientTypeId = recipient.FkRecipientTypeId,
            RecipientType = recipient.FkRecipientType?.Name
        };

        /// <summary>
        /// LegislationId is the legislation linked to the rule itself, read from the rule row, not
        /// from the service's own legislation links.
        /// </summary>
        private static ServiceRuleModel GetServiceRules(ServicesServiceRule rule) => new()
        {
            ServiceRuleId = rule.FkServiceRuleId,
            Name = rule.FkServiceRule?.Name,
            LegislationId = rule.FkServiceRule?.FkLegislationId
        };

        /// <summary>
        /// LegislationId comes from the join row, so it is set even when the legislation row is
        /// absent and Code and Name are null.
        /// </summary>
        private static LegislationModel GetLegislations(ServicesLegislation legislation) => new()
        {
            LegislationId = legislation.FkLegislationId,
            Code = legislation.FkLegislation?.Code,
            Name = legislation.FkLegislation?.Name
        };

        /// <summary>
        /// Description is taken from the first text row whose Language equals
        /// LanguagesEnum.pt.ToString(), which is the member name "pt". It is null when no such row
        /// exists. Name comes straight from the requirement row, and both attachments go through
        /// GetAttachment.
        /// </summary>
        private static RequirementModel GetRequirements(Data.Entities.Requirements.Requirement requirement) => new()
        {
            RequirementId = requirement.PkRequirementId,
            Name = requirement.Name,
            Description = requirement.RequirementTexts?.FirstOrDefault(t => t.Language == LanguagesEnum.pt.ToString())?.Description,
            Document = GetAttachment(requirement.FkDocumentAttachment),
            RecipientId = requirement.FkRecipientId,
            ResultTypeId = requirement.FkResultTypeId,
            DocumentRelated = GetAttachment(requirement.FkDocumentRelatedAttachment)
        };

        /// <summary>
        /// A missing attachment becomes null rather than an empty model, so Document and
        /// DocumentRelated are null when their foreign rows are absent. The Id is the attachment's
        /// own key, whereas Diagram takes its Id from the service's foreign key column.
        /// </summary>
        private static AttachmentModel GetAttachment(Data.Entities.Attachments.Attachment attachment) =>
            attachment == null ? null : new() { Id = attachment.PkAttachmentId, Name = attachment.Name, Mime = attachment.Mime, Size = attachment.Size };
    }
}
