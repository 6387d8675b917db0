/*
 * Lists, reads, saves and enables or disables services in the catalogue through the Entity
 * Framework context _entities, and returns every outcome in a GenericApiResponse. List and Get
 * only read. List filters and pages a flat projection. Get loads one service with its related
 * services, rules, legislations, requirements and recipients, and picks each lookup text in the
 * caller's language. Update and ChangeState run inside a transaction opened on the context and
 * check ownership through _serviceValidations first. They call the search index client
 * _elasticSearchClientService before committing, so an index failure keeps the database work from
 * being committed.
 */
using Torsavex.CES.API.Core.Data;
using Torsavex.CES.API.Core.Data.Entities.Geographic;
using Torsavex.CES.API.Core.Data.Entities.Logs;
using Torsavex.CES.API.Core.Data.Entities.Recipients;
using Torsavex.CES.API.Core.Data.Entities.Requirements;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Domain.Models.Geographic;
using Torsavex.CES.API.Core.Domain.Models.Legislations;
using Torsavex.CES.API.Core.Domain.Models.Recipients;
using Torsavex.CES.API.Core.Domain.Models.Requirements;
using Torsavex.CES.API.Core.Domain.Models.Services;
using Torsavex.CES.API.Core.Services.Interfaces;
using Torsavex.CES.API.Core.Services.Interfaces.Justifications;
using Torsavex.CES.API.Core.Services.Interfaces.Logs;
using Torsavex.CES.API.Core.Services.Interfaces.Requirements;
using Torsavex.CES.API.Core.Services.Interfaces.Services;
using Torsavex.CES.API.Core.Services.Mappers;
using Torsavex.CES.API.ElasticSearch.Interfaces;
using Torsavex.CES.API.ElasticSearch.Mapper;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace Torsavex.CES.API.Core.Services.Services
{
    public partial class ServiceService : IServiceService
    {
        /// <summary>
        /// Returns one page of services as NameValueUrlModel rows in Result, with the number of
        /// matching rows in TotalItems; IsValid is not set here.
        /// </summary>
        async Task<GenericApiResponse> IServiceService.List(ServiceListModel model)
        {
            var result = new GenericApiResponse();

            IQueryable<Service> list = _entities.Services
                .Include(i => i.FkGeographic);

            // A null or empty Name applies no filter. Otherwise both sides are lowercased, so the
            // substring match ignores case: Name "park" matches a service called "City Park".
            if (!string.IsNullOrEmpty(model.Name))
                list = list.Where(i => i.Name.ToLower().Contains(model.Name.ToLower()));

            // Counted on the filtered query before Skip and Take, so TotalItems covers every match
            // and not just the returned page.
            result.TotalItems = await list.CountAsync();
            // Page is 1-based: Page 3 with ItemsPage 10 skips 20 rows and takes the next 10. Value
            // carries the Enabled flag as "1" or "0", and MunicipalityCode is read through the
            // geographic area's municipality.
            result.Result = await list.Skip((model.Page - 1) * model.ItemsPage).Take(model.ItemsPage)
                .Select(x => new NameValueUrlModel
                {
                    Id = x.PkServiceId,
                    Code = x.Code,
                    MunicipalityCode = x.FkGeographic.FkMunicipality.Code,
                    Name = x.Name,
                    Description = x.Description,
                    Value = x.Enabled ? "1" : "0", //Enabled Field
                    Url = x.Url,
                })
                .ToListAsync();

            return result;
        }

        /// <summary>
        /// Loads one service by ServiceId with its linked data and maps it to a ServiceDataModel in
        /// ResultObject. Each lookup name or description comes from the first text row whose
        /// Language equals the caller's language, and is null when no such row exists.
        /// </summary>
        async Task<GenericApiResponse> IServiceService.Get(ServiceGetModel model)
        {
            var result = new GenericApiResponse();

            // Each Include/ThenInclude chain loads one branch that the mapping below reads
            // directly. The Include of ServicesRequirements is repeated because each ThenInclude
            // path reaches a different child of the requirement. Dropping a branch leaves that
            // navigation null or empty, so the mapped names, attachments or lists come out null or
            // empty.
            var service = _entities.Services
                .Include(i => i.FkGeographic)
                .Include(i => i.FkServiceLevel).ThenInclude(i => i.ServiceLevelTexts)
                .Include(i => i.FkServiceType).ThenInclude(i => i.ServiceTypeTexts)
                .Include(i => i.FkDocumentAttachment)
                //related to
                .Include(i => i.FkBpmservice)
                //related services
                .Include(i => i.ServicesRelateds)
                .ThenInclude(ser => ser.FkService)
                .Include(i => i.ServicesRelateds)
                .ThenInclude(ser => ser.FkServiceRelatedType).ThenInclude(s => s.ServiceRelatedTypeTexts)
                //services rules
                .Include(i => i.ServicesServiceRules).ThenInclude(i => i.FkServiceRule).ThenInclude(i => i.ServiceRuleTexts)
                //legislations
                .Include(i => i.ServicesLegislations).ThenInclude(i => i.FkLegislation).ThenInclude(i => i.LegislationTexts)
                .Include(i => i.ServicesLegislations).ThenInclude(i => i.FkLegislation).ThenInclude(i => i.FkDocumentAttachment)
                //requirements
                .Include(i => i.ServicesRequirements).ThenInclude(i => i.FkRequirement).ThenInclude(i => i.RequirementTexts)
                .Include(i => i.ServicesRequirements).ThenInclude(i => i.FkRequirement).ThenInclude(i => i.FkDocumentAttachment)
                .Include(i => i.ServicesRequirements).ThenInclude(i => i.FkRequirement).ThenInclude(i => i.FkResultType).ThenInclude(i => i.ResultTypeTexts)
                .Include(i => i.ServicesRequirements).ThenInclude(i => i.FkRequirement).ThenInclude(i => i.FkRequirementType).ThenInclude(i => i.RequirementTypeTexts)
                .Include(i => i.ServicesRequirements).ThenInclude(i => i.FkRequirement).ThenInclude(i => i.FkRecipient).ThenInclude(i => i.FkRecipientType).ThenInclude(i => i.RecipientTypeTexts)
                .Include(i => i.ServicesRequirements).ThenInclude(i => i.FkRequirement).ThenInclude(i => i.FkDocumentRelatedAttachment)
                //recommendations
                .Include(i => i.ServicesRecommendations).ThenInclude(i => i.FkRecommendation).ThenInclude(i => i.RecommendationTexts)
                //conclusion
                .Include(i => i.FkConclusion).ThenInclude(i => i.ConclusionTexts)
                .FirstOrDefault(x => x.PkServiceId == model.ServiceId);

            // An unknown id returns the response untouched: no ResultObject, no message and
            // IsValid left unset.
            if (service == null)
                return result;

            // Document and BpmServices become null when the attachment or foreign key is absent.
            // Each related service's name is fetched with Find, which returns an already tracked
            // entity without a database trip. ServiceRecipients takes the recipient of every
            // linked requirement, drops requirements without one and keeps the first entry per
            // RecipientId, so two requirements for recipient 7 yield one recipient. Requirements
            // lists every linked requirement, including those that only supply recipients.
            var serviceModel = new ServiceDataModel
            {
                Code = service.Code,
                Name = service.Name,
                Description = service.Description,
                GeographicId = service.FkGeographicId,
                GeographicName = service.FkGeographic?.Name,
                ServiceLevelId = service.FkServiceLevelId,
                ServiceTypeId = service.FkServiceTypeId,
                LinkService = service.LinkService,
                Requirement = service.Requirement,
                ImageMap = service.ImageMap,
                Status = service.Enabled,
                RelatedTo = service.RelatedTo,
                Document = service.FkDocumentAttachment == null ? null : new AttachmentModel
                {
                    Id = service.FkDocumentAttachmentId,
                    Name = service.FkDocumentAttachment.Name,
                    Mime = service.FkDocumentAttachment.Mime,
                    Size = service.FkDocumentAttachment.Size,
                },
                ServiceUrl = service.Url,
                EndDate = service.EndDate,
                Resolution = service.Resolution,
                NotificationData = service.NotificationData,
                OnlineProcessing = service.OnlineProcessing,
                ConclusionId = service.FkConclusionId,
                BpmServices = service.FkBpmserviceId == null ? null : new BpmServicesModel
                {
                    Id = service.FkBpmserviceId,
                },
                ServiceRelateds = [.. service.ServicesRelateds.Select(ser => new ServiceRelatedServicesModel()
                {
                    ServiceId = ser.FkRelatedServiceId,
                    ServiceName = _entities.Services.Find(ser.FkRelatedServiceId)?.Name,
                    ServiceRelatedTypeId = ser.FkServiceRelatedTypeId,
                    ServiceRelatedTypeName = ser.FkServiceRelatedType?.ServiceRelatedTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language)?.Name,
                })],
                ServiceRecipients = [.. service.ServicesRequirements
                    .Select(sr => sr.FkRequirement.FkRecipient)
                    .Where(rec => rec != null)
                    .Select(rec => new RecipientModel()
                    {
                        RecipientId = rec.PkRecipientId,
                        Name = rec.Name,
                        Description = rec.Description,
                        InformationLevel = rec.InformationLevel,
                        RecipientTypeId = rec.FkRecipientTypeId,
                        RecipientType = rec.FkRecipientType?.RecipientTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language)?.Name,
                    })
                    .GroupBy(x => x.RecipientId).Select(y => y.First())],
                ServiceRules = [.. service.ServicesServiceRules.Select(ssr => new ServiceRuleModel()
                {
                    ServiceRuleId = ssr.FkServiceRuleId,
                    Name = ssr.FkServiceRule?.ServiceRuleTexts?.FirstOrDefault(t => t.Language == model.UserIdentity.Language)?.Name,
                    Description = ssr.FkServiceRule?.ServiceRuleTexts?.FirstOrDefault(t => t.Language == model.UserIdentity.Language)?.Description,
                    LegislationId = ssr.FkServiceRule?.FkLegislationId,
                })],
                Legislations = [.. service.ServicesLegislations.Select(sl => new LegislationModel()
                {
                    LegislationId = sl.FkLegislationId,
                    Code = sl.FkLegislation?.Code,
                    Name = sl.FkLegislation?.LegislationTexts?.FirstOrDefault(t => t.Language == model.UserIdentity.Language)?.Name,
                    Document = sl.FkLegislation?.FkDocumentAttachment == null ? null : new AttachmentModel()
                    {
                        Id = sl.FkLegislation?.FkDocumentAttachmentId,
                        Name = sl.FkLegislation?.FkDocumentAttachment?.Name,
                        Mime = sl.FkLegislation?.FkDocumentAttachment?.Mime,
                        Size = sl.FkLegislation?.FkDocumentAttachment?.Size,
                    }
                })],
                Requirements = [.. service.ServicesRequirements.Select(sr => sr.FkRequirement).Select(req => new RequirementModel()
                {
                    RequirementId = req.PkRequirementId,
                    Name = req.RequirementTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language)?.Name,
                    Description = req.RequirementTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language)?.Description,
                    Document = req.FkDocumentAttachment == null ? null : new AttachmentModel()
                    {
                        Id = req.FkDocumentAttachmentId,
                        Name = req.FkDocumentAttachment?.Name,
                        Mime = req.FkDocumentAttachment?.Mime,
                        Size = req.FkDocumentAttachment?.Size,
                    },
                    RecipientId = req.FkRecipientId,
                    ResultTypeId = req.FkResultTypeId,
                    DocumentRelated = req.FkDocumentRelatedAttachment == null ? null : new AttachmentModel()
                    {
                        Id = req.FkDocumentRelatedAttachmentId,
                        Name = req.FkDocumentRelatedAttachment?.Name,
                        Mime = req.FkDocumentRelatedAttachment?.Mime,
                        Size = req.FkDocumentRelatedAttachment?.Size,
                    },
                })],
            };

            // Only a found service marks the response valid.
            result.IsValid = true;
            result.ResultObject = serviceModel;
            return result;
        }

        /// <summary>
        /// Creates a service when Id is null or 0, otherwise overwrites the stored one. It then
        /// makes each link table match the request lists in turn: related services, recipients,
        /// rules, legislations, requirements and recommendations. Links absent from a list are
        /// removed and new ones are added. Every step shares one transaction, which is committed
        /// only after the search index update.
        /// </summary>
        async Task<GenericApiResponse> IServiceService.Update(ServiceUpdateModel model)
        {
            var result = new GenericApiResponse();

            ElasticSearchGetModel esmodel;

            //Begin transaction
            using var transaction = await _entities.BeginTransactionAsync();

            // Any exception below rolls back everything saved so far. This includes the
            // InvalidOperationException raised when a null id in one of the request lists is cast
            // to int.
            try
            {
                // This check runs before any change. Returning here, or at any later early exit,
                // leaves the transaction uncommitted when the using scope disposes it.
                var owner = await _serviceValidations.ValidateOwnership(model.Id, model.UserIdentity.PkUserId, model.OverridePermission);
                if (!owner.Owner)
                {
                    result.Message = owner.Message;
                    return result;
                }

                Service service;

                // Null and 0 both mean a new record; any other id must already exist.
                if (model.Id == null || model.Id == 0)
                {
                    // A new service records the calling user as FkUserId. An existing service
                    // keeps the FkUserId it already has, because that field is not assigned below.
                    service = new Service
                    {
                        FkUserId = model.UserIdentity.PkUserId,
                    };
                    _entities.Services.Add(service);
                }
                else
                {
                    // Find returns the tracked instance when it is already loaded; otherwise it
                    // queries the database.
                    service = _entities.Services.Find(model.Id);
                    if (service == null)
                    {
                        result.Message = "Registo não encontrado na base de dados";
                        return result;
                    }
                }

                // Every field is overwritten from the request, so an optional value the caller
                // omits clears the stored one. A null Document or BpmServices removes that link.
                service.Code = model.Code;
                service.Name = model.Name;
                service.Description = model.Description;
                service.FkGeographicId = model.GeographicId;
                service.FkServiceLevelId = model.ServiceLevelId;
                service.FkServiceTypeId = model.ServiceTypeId;
                service.LinkService = model.LinkService;
                service.Requirement = model.Requirement;
                service.ImageMap = model.ImageMap;
                service.Enabled = model.Status;
                service.RelatedTo = model.RelatedTo;
                service.FkDocumentAttachmentId = model.Document?.Id;
                service.Resolution = model.Resolution;
                service.Url = model.ServiceUrl;
                service.EndDate = model.EndDate;
                service.NotificationData = model.NotificationData;
                service.OnlineProcessing = model.OnlineProcessing;
                service.FkConclusionId = model.ConclusionId;
                service.FkBpmserviceId = model.BpmServices?.Id;

                // For a new service this save assigns the generated PkServiceId, which the link
                // rows below need as FkServiceId. The link passes therefore have to come after it.
                await _entities.SaveChangesAsync();

                var idService = service.PkServiceId;


                //update related services

                var relatedServicesToDelete = await _entities.ServicesRelateds
                   .Where(x => x.FkServiceId == idService
                               && !model.ServiceRelateds.Select(s => s.ServiceId).Contains(x.FkRelatedServiceId)
                               )
                   .ToListAsync();
                // Links whose related service id is missing from ServiceRelateds are marked for
                // removal and deleted at the next save.
                if (relatedServicesToDelete.Any())
                    _entities.ServicesRelateds.RemoveRange(relatedServicesToDelete);

                // Runs before the removal is saved, so marked rows can still come back. The loop
                // only matches ids present in the request, and none of those were marked.
                var currentRelatedServices = await _entities.ServicesRelateds
                    .Where(x => x.FkServiceId == idService)
                    .ToListAsync();

                foreach (var serviceRelatedServices in model.ServiceRelateds)
                {
                    // A new related service gets a link row. An existing link only has its
                    // relation type replaced with the one sent.
                    if (!currentRelatedServices.Select(x => x.FkRelatedServiceId).Contains((int)serviceRelatedServices.ServiceId))
                    {
                        ServiceRelated newSu = new()
                        {
                            FkServiceId = idService,
                            FkRelatedServiceId = (int)serviceRelatedServices.ServiceId,
                            FkServiceRelatedTypeId = serviceRelatedServices.ServiceRelatedTypeId,
                        };
                        await _entities.ServicesRelateds.AddAsync(newSu);
                    }
                    else
                    {
                        var serviceRelated = currentRelatedServices.FirstOrDefault(x => x.FkRelatedServiceId == serviceRelatedServices.ServiceId);
                        if (serviceRelated != null) serviceRelated.FkServiceRelatedTypeId = serviceRelatedServices.ServiceRelatedTypeId;
                    }
                }

                // Saves the related-service changes before the recipient pass, which queries
                // ServicesRequirements afresh.
                await _entities.SaveChangesAsync();


                //remove recipients to delete

                var serviceRequirementsToDelete = await _entities.ServicesRequirements
                   .Where(x => x.FkServiceId == idService
                               && !model.ServiceRecipients.Select(s => s.RecipientId).Contains(x.FkRequirement.FkRecipientId)
                               )
                   .ToListAsync();
                // Removes every requirement link of the service whose requirement belongs to a
                // recipient not listed in ServiceRecipients. This applies to all requirement links
                // of the service, not only those added through this recipient pass.
                if (serviceRequirementsToDelete.Any())
                    _entities.ServicesRequirements.RemoveRange(serviceRequirementsToDelete);

                // The loaded links supply the recipient ids already covered. Links for recipients
                // that stay are left as they are.
                var currentServiceRequirements = await _entities.ServicesRequirements
                   .Where(x => x.FkServiceId == idService)
                   .Include(x => x.FkRequirement).ThenInclude(f => f.FkDocumentAttachment)
                   .Include(x => x.FkRequirement).ThenInclude(f => f.FkRecipient)
                   .Include(x => x.FkRequirement).ThenInclude(f => f.FkResultType)
                   .Include(x => x.FkRequirement).ThenInclude(f => f.FkRequirementType)
                   .Include(x => x.FkRequirement).ThenInclude(f => f.RequirementTexts)
                   .ToListAsync();

                foreach (var recipient in model.ServiceRecipients)
                {
                    // A recipient counts as present when any linked requirement points to it.
                    // Otherwise the requirement of type 80 for that recipient is linked.
                    if (!currentServiceRequirements.Select(w => w.FkRequirement.FkRecipientId).Contains((int)recipient.RecipientId))
                    {
                        //requirement type 80
                        var requirementEF = await _entities.Requirements.Where(x => x.FkRecipientId == recipient.RecipientId && x.FkRequirementTypeId == 80).FirstOrDefaultAsync();
                        // Without such a requirement the update stops with a not-found message,
                        // and the saves made earlier in this transaction are not committed.
                        if (requirementEF == null)
                        {
                            result.Message = "Registo não encontrado na base de dados";
                            return result;
                        }

                        ServicesRequirement newSu = new()
                        {
                            FkServiceId = idService,
                            FkRequirementId = requirementEF.PkRequirementId,
                        };
                        await _entities.ServicesRequirements.AddAsync(newSu);
                    }
                }

                // Saves the recipient links before the rule pass.
                await _entities.SaveChangesAsync();


                //remove rules to delete

                var serviceRulesToDelete = await _entities.ServicesServiceRules
                   .Where(x => x.FkServiceId == idService
                               && !model.ServiceRules.Select(s => s.ServiceRuleId).Contains(x.FkServiceRuleId)
                               )
                   .ToListAsync();
                // Rule links whose rule id is missing from ServiceRules are marked for removal.
                if (serviceRulesToDelete.Any())
                    _entities.ServicesServiceRules.RemoveRange(serviceRulesToDelete);

                var currentServiceRules = await _entities.ServicesServiceRules
                    .Where(x => x.FkServiceId == idService)
                    .ToListAsync();

                foreach (var serviceRule in model.ServiceRules)
                {
                    // An existing rule link needs no change, since the row holds only the two ids.
                    if (!currentServiceRules.Select(x => x.FkServiceRuleId).Contains((int)serviceRule.ServiceRuleId))
                    {
                        ServicesServiceRule newSu = new()
                        {
                            FkServiceId = idService,
                            FkServiceRuleId = (int)serviceRule.ServiceRuleId,
                        };
                        await _entities.ServicesServiceRules.AddAsync(newSu);
                    }
                }

                await _entities.SaveChangesAsync();


                //remove legislations to delete

                var serviceLegislationsToDelete = await _entities.ServicesLegislations
                   .Where(x => x.FkServiceId == idService
                               && !model.Legislations.Select(s => s.LegislationId).Contains(x.FkLegislationId)
                               )
                   .ToListAsync();
                // Legislation links follow the same pattern: those whose id is missing from
                // Legislations are removed, and new ones are added.
                if (serviceLegislationsToDelete.Any())
                    _entities.ServicesLegislations.RemoveRange(serviceLegislationsToDelete);

                var currentServiceLegislations = await _entities.ServicesLegislations
                    .Where(x => x.FkServiceId == idService)
                    .ToListAsync();

                foreach (var legislation in model.Legislations)
                {
                    // An existing legislation link is left as is, because the row only pairs the
                    // two ids.
                    if (!currentServiceLegislations.Select(x => x.FkLegislationId).Contains((int)legislation.LegislationId))
                    {
                        ServicesLegislation newSu = new()
                        {
                            FkServiceId = idService,
                            FkLegislationId = (int)legislation.LegislationId,
                        };
                        await _entities.ServicesLegislations.AddAsync(newSu);
                    }
                }

                await _entities.SaveChangesAsync();


                //update requirements

                //remove requirements to delete
                var serviceRequirementsToDelete1 = await _entities.ServicesRequirements
                   .Where(x => x.FkServiceId == idService
                               && !model.Requirements.Select(s => s.RequirementId).Contains(x.FkRequirementId)
                               )
                   .ToListAsync();
                // Keeps only the requirement links whose RequirementId is in Requirements. A link
                // added above for a recipient therefore survives only if its requirement id is
                // also in this list.
                if (serviceRequirementsToDelete1.Any())
                    _entities.ServicesRequirements.RemoveRange(serviceRequirementsToDelete1);

                var currentRequirements = await _entities.ServicesRequirements.Where(x => x.FkServiceId == idService).Include(x => x.FkRequirement).ToListAsync();

                foreach (var requirement in model.Requirements)
                {
                    // Ids already linked are skipped. Only new requirement ids get a row.
                    if (!currentRequirements.Select(x => x.FkRequirementId).Contains((int)requirement.RequirementId))
                    {
                        ServicesRequirement newSu = new()
                        {
                            FkServiceId = idService,
                            FkRequirementId = (int)requirement.RequirementId,
                        };
                        await _entities.ServicesRequirements.AddAsync(newSu);
                    }
                }

                await _entities.SaveChangesAsync();


                //update recommendations

                //remove recommendations to delete

                var serviceRecommendationsToDelete = await _entities.ServicesRecommendations
               .Where(x => x.FkServiceId == idService
                           && !model.Recommendations.Select(s => s.RecommendationId).Contains(x.FkRecommendationId)
                           )
               .ToListAsync();
                if (serviceRecommendationsToDelete.Any())
                    _entities.ServicesRecommendations.RemoveRange(serviceRecommendationsToDelete);

                //check if exists to update or to insert
                foreach (var recommendation in model.Recommendations)
                {
                    // Existence is checked with one database query per recommendation, not against
                    // a preloaded list. Rows marked for removal above are not saved yet, but they
                    // cannot match, because their ids are absent from the request.
                    if (!_entities.ServicesRecommendations.Any(x => x.FkServiceId == idService && x.FkRecommendationId == recommendation.RecommendationId))
                    {
                        ServicesRecommendation newSr = new()
                        {
                            FkServiceId = idService,
                            FkRecommendationId = (int)recommendation.RecommendationId,
                        };
                        await _entities.ServicesRecommendations.AddAsync(newSr);
                    }
                }
                // Saves the last link changes so the search index model below is built after every
                // table write of this call.
                await _entities.SaveChangesAsync();

                //UPDATE ELASTIC SEARCH
                esmodel = new ElasticSearchGetModel(idService, _entities);
                // The index is updated after the final save but before the commit, so a failing
                // index call sends control to the catch and rolls back the database work too.
                await _elasticSearchClientService.Update(MappingProfiles.ToGenericModel(esmodel));

                await transaction.CommitAsync();

                // Success is flagged only after the commit has gone through.
                result.IsValid = true;
                result.Message = "Registo atualizado com sucesso";
            }
            catch (Exception e)
            {
                // Rolls back every save of this call. The exception is only logged, and the
                // response goes back without a message and with IsValid unset.
                await transaction.RollbackAsync();
                _logErrorRepository.SaveException(e);
                return result;
            }

            return result;
        }

        /// <summary>
        /// Sets Enabled to the negation of model.State, so State true disables the service and
        /// State false enables it. It then deletes a disabled service from the es_services index or
        /// updates an enabled one, and finally saves and commits. OverridePermission is handed to
        /// the ownership check unchanged.
        /// </summary>
        async Task<GenericApiResponse> IServiceService.ChangeState(ServiceChangeStateModel model, bool OverridePermission)
        {
            var result = new GenericApiResponse();

            await using var transaction = await _entities.BeginTransactionAsync();
            try
            {
                var owner = await _serviceValidations.ValidateOwnership(model.ServiceId, model.UserIdentity.PkUserId, OverridePermission);
                if (!owner.Owner)
                {
                    result.Message = owner.Message;
                    return result;
                }

                ElasticSearchGetModel esmodel;

                // Loads the target service together with its geographic area and that area's
                // municipality.
                var service = await _entities.Services
                    .Where(x => x.PkServiceId == model.ServiceId)
                    .Include(x => x.FkGeographic).ThenInclude(x => x.FkMunicipality)
                    .FirstOrDefaultAsync();

                // Worked case: State true gives Enabled false, which takes the Delete branch
                // below; State false gives Enabled true and takes Update.
                service.Enabled = !model.State;
                esmodel = new ElasticSearchGetModel(service.PkServiceId, _entities);


                // Failures in the index call or the save are caught here, logged, and returned
                // with a generic message, without an explicit rollback; the
                // transaction is only rolled back when it is disposed at the end of the using
                // scope.
                try
                {
                    // The index call runs before SaveChangesAsync, so the new Enabled value is
                    // saved and committed only when the index call succeeds.
                    if (!service.Enabled)
                    {
                        await _elasticSearchClientService.Delete(MappingProfiles.ToGenericModel(esmodel, "es_services"));
                    }
                    else
                    {
                        await _elasticSearchClientService.Update(MappingProfiles.ToGenericModel(esmodel, "es_services"));
                    }

                    await _entities.SaveChangesAsync();
                    await transaction.CommitAsync();
                    // ResultObject is set here and again after the try, while IsValid is set only
                    // after the try.
                    result.ResultObject = true;
                }
                catch (Exception e)
                {
                    await _logErrorRepository.SaveException(e);
                    // This path returns before IsValid is set, so the caller gets a generic error
                    // message and an invalid response instead of an exception.
                    result.Message = "Ocorreu um erro ao processar o pedido";
                    return result;
                }
            }
            catch (Exception)
            {
                // Reached for failures outside the inner block, such as the ownership check or
                // loading the service. The transaction is rolled back and the exception is
                // rethrown to the caller.
                await transaction.RollbackAsync();
                throw;
            }

            // Reached only when the inner block has saved and committed without an exception.
            result.IsValid = true;
            result.ResultObject = true;
            return result;
        }
    }
}
