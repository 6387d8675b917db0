/*
 * Applies an edit request to one stored service version and saves it, after checking the caller's
 * cached profiles and the record's workflow state. The service is loaded together with its child
 * collections, and most of those collections are emptied and rebuilt from the request rather than
 * merged with it. Editing an Approved version does not change that version: it creates a draft
 * copy through CreateDraftFrom and returns the new draft's identifiers. For other allowed states
 * the scalar fields, texts, links, attachments and support blocks are overwritten, then the record
 * is saved according to its state, with one state also requiring a permission check against the
 * profiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Entities.Attachments;
using Torsavex.CES.API.Core.Data.Entities.Legislations;
using Torsavex.CES.API.Core.Data.Entities.Recipients;
using Torsavex.CES.API.Core.Data.Entities.Requirements;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Services;
using Torsavex.CES.API.Core.Services.Interfaces.Services;
using LinqKit;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Services;

public partial class ServiceService : IServiceService
{
    /// <summary>
    /// Returns ErrorGettingUserProfile, ServiceNotFound, an invalid-state error, a duplicate-draft
    /// error, Forbidden, Ok with new draft identifiers, or plain Ok; each early return happens
    /// before any change is saved.
    /// </summary>
    public async Task<GenericApiResponse> UpdateAsync(ServiceUpdateModel model)
    {

        (ErrorCodes error, IEnumerable<ProfileModel> profiles) = await CacheManager.GetUserProfiles(
                                                                               $"{model.UserIdentity.Id}{model.UserIdentity.Username}"
                                                                              )
                                                                              .ConfigureAwait(false);

        if (error != ErrorCodes.Ok)
        {
            return new GenericApiResponse(ErrorCodes.ErrorGettingUserProfile);
        }

        // Every child collection that is later cleared or replaced is eagerly loaded here, so that
        // Clear and Remove act on the stored rows. The match needs the exact id and version of a
        // row that is active, not deleted and not in history.
        var serv = await this.serviceRepository.Get()
                             .Include(x => x.FkOrganizationParent)
                             .Include(x => x.ServiceTexts)
                             .Include(x => x.ServiceRelateds)
                             .Include(x => x.Recipients)
                             .Include(x => x.ServicesLegislations)
                             .Include(x => x.ServicesServiceRules)
                             .Include(x => x.Requirements)
                             .Include(x => x.ServiceVirtual)
                             .Include(x => x.ServiceSupport)
                             .Include(x => x.FkServiceType)
                             .Include(x => x.FkServiceCategory)
                             .Include(x => x.FkEconomicActivity)
                             .Include(x => x.ServicesOrganizations)
                             .FirstOrDefaultAsync(x => x.PkServiceId == model.ServiceId
                                                    && x.PkServiceVersion == model.ServiceVersion
                                                    && !x.Deleted
                                                    && x.Active
                                                    && !x.InHistory)
                             .ConfigureAwait(false);

        if (serv == null)
        {
            return new GenericApiResponse(ErrorCodes.ServiceNotFound);
        }

        // Only Draft, PendingApproval and Approved records can be edited; any other state stops
        // here.
        if (serv.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft &&
            serv.FkRecordStateTypeId != (int)RecordStateTypeEnum.PendingApproval &&
            serv.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
        {
            return new GenericApiResponse(ErrorCodes.ServiceCantBeUpdatedHasInvalidState);
        }

        if (serv.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
        {
            // Any other version of the same service id in Draft, Submitted, PendingApproval or
            // Refused state blocks the edit. The approved row itself cannot match because its
            // state is Approved.
            if (await this.serviceRepository.AnyAsync(l =>
                                                          l.PkServiceId == serv.PkServiceId &&
                                                          (l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Draft ||
                                                          l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Submitted ||
                                                          l.FkRecordStateTypeId == (int)RecordStateTypeEnum.PendingApproval ||
                                                          l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Refused)
                                                     )
                               .ConfigureAwait(false))
            {
                return new GenericApiResponse(ErrorCodes.CantUpdateServiceExistsAnotherDraftVersion);
            }

            // None of the request's field values are applied in this branch; the caller gets back
            // the new draft's id, version and code and has to send its changes against that draft.
            serv = await this.CreateDraftFrom(new IdVersion(model.ServiceId, model.ServiceVersion),
                                              model.UserIdentity.Id, false).ConfigureAwait(false);

            return new GenericApiResponse(ErrorCodes.Ok)
                   {
                       Data = new
                              {
                                  ServiceId = serv.PkServiceId, ServiceVersion = serv.PkServiceVersion, serv.Code
                              }
                   };
        }

        // From here on the loaded entity is changed in place; nothing is written until the
        // UpdateAsync call in the switch below.
        serv.StartDate               = model.StartDate;
        serv.EndDate                 = model.EndDate;
        serv.FkServiceTypeId         = model.ServiceTypeId;
        serv.FkServiceCategoryId     = model.ServiceCategoryId;
        serv.FkBusinessEventId       = model.BusinessEventId;
        serv.FkLifeEventId           = model.LifeEventId;
        serv.FkEconomicActivityId    = model.EconomicActivityId;
        serv.FkServiceGroupingId     = model.GroupingId;
        serv.ServiceActive           = model.ServiceActive;
        serv.Cost                    = model.Cost;
        serv.Generic1                = model.Generic1;
        serv.Generic2                = model.Generic2;
        serv.Generic3                = model.Generic3;
        serv.ServiceInternal         = model.Internal;
        // A missing Organization sets both the parent id and the parent version to null.
        serv.FkOrganizationParentId  = model.Organization?.Id;
        serv.FkOrganizationParentVersion  = model.Organization?.Version;

        // Only the first organization link is compared. For example, a stored link to organization
        // 5 version 1 and a request for 5 version 2 differ, so every link is dropped and one new
        // link to 5 version 2 is added. An identical first link is kept as it is.
        if (model.Organization != null && model.Organization.Id.HasValue && model.Organization.Version.HasValue)
        {
            var serviceOrganization = serv.ServicesOrganizations.FirstOrDefault();
            if (serviceOrganization == null || 
                serviceOrganization.FkOrganizationParentId != serv.FkOrganizationParentId ||
                serviceOrganization.FkOrganizationParentVersion != serv.FkOrganizationParentVersion)
            {
                serv.ServicesOrganizations.Clear();
                // The new link is stored with both its own state and its parent state set to
                // Approved, and it is stamped with local time.
                serv.ServicesOrganizations.Add(new ServicesOrganization
                {
                    FkServiceId = serv.PkServiceId,
                    FkServiceVersion = serv.PkServiceVersion,
                    FkOrganizationParentId = model.Organization.Id.Value,
                    FkOrganizationParentVersion =  model.Organization.Version.Value,
                    FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                    FkParentRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                    CreatedDate = DateTime.Now
                });
            }
        }
        else
        {
            // An organization with no id or no version removes every organization link, just as a
            // missing organization does.
            serv.ServicesOrganizations.Clear();
        }

        // A null Diagram removes the attachment. A Diagram whose Data is empty leaves the current
        // attachment in place, and non-empty Data replaces it.
        if (model.Diagram != null)
        {
            if (!string.IsNullOrEmpty(model.Diagram.Data))
            {
                // Size must be present, because the null-forgiving Value throws when it is empty,
                // and Data must be valid Base64, because Convert.FromBase64String throws
                // FormatException otherwise.
                serv.FkDiagramAttachment = new Attachment
                {
                    Name        = model.Diagram.Name,
                    Mime        = model.Diagram.Mime,
                    Size        = model.Diagram.Size!.Value,
                    Data        = Convert.FromBase64String(model.Diagram.Data),
                    Created     = DateTime.Now,
                    FkCreatedBy = model.UserIdentity.Id,
                };
            }
        }
        else
        {
            serv.FkDiagramAttachment = null;
        }

        // Texts are replaced in full. A null Texts list leaves the service with no texts while
        // Name keeps its old value.
        serv.ServiceTexts.Clear();
        if (model.Texts != null)
        {
            foreach (var t in model.Texts)
            {
                serv.ServiceTexts.Add(
                                      new ServiceText
                                      {
                                          Language = t.Language,
                                          Name     = t.Name,
                                          Description = t.Description,
                                          Abreviation = t.Abreviation,
                                          ServiceProcedure = t.ServiceProcedure,
                                          Keywords = t.Keywords,
                                          VersionComments = t.VersionComments,
                                      }
                                     );
            }

            // Name takes the Portuguese text's name; when no text has language "pt", Name becomes
            // null.
            serv.Name = serv.ServiceTexts.FirstOrDefault(t => t.Language == LanguagesEnum.pt.ToString())?.Name;
        }

        // These loops remove items from the collection they walk, so each walks a copy of it.
        foreach (ServiceRelated sr in serv.ServiceRelateds.ToList())
        {
            serv.ServiceRelateds.Remove(sr);
        }

        if (model.ServiceRelated != null)
        {
            foreach (ServiceRelatedServicesModel sr in model.ServiceRelated)
            {
                // Each related-service entry must carry both ids, because Value on an empty
                // nullable throws.
                serv.ServiceRelateds.Add(
                                         new ServiceRelated
                                         {
                                             FkServiceId            = sr.ServiceId!.Value,
                                             FkServiceRelatedTypeId = sr.ServiceRelatedTypeId!.Value
                                         }
                                        );
            }
        }

        foreach (ServicesServiceRule sr in serv.ServicesServiceRules.ToList())
        {
            serv.ServicesServiceRules.Remove(sr);
        }

        if (model.ServiceRules != null)
        {
            foreach (ServiceRuleModel sr in model.ServiceRules)
            {
                // Only the rule id is set, so each link points at an existing service rule.
                serv.ServicesServiceRules.Add(
                                              new ServicesServiceRule
                                              {
                                                  FkServiceRuleId = sr.ServiceRuleId!.Value
                                              }
                                             );
            }
        }

        foreach (Recipient r in serv.Recipients.ToList())
        {
            serv.Recipients.Remove(r);
        }

        if (model.Recipients != null)
        {
            foreach (var r in model.Recipients)
            {
                // Recipients are rebuilt as new rows, and each one gets a new code from
                // GenerateNewCode. The awaits run one after another, so the codes are generated in
                // list order.
                serv.Recipients.Add(
                                    new Recipient
                                    {
                                        Code           = await this.GenerateNewCode(false).ConfigureAwait(false),
                                        InformationLevel = r.InformationLevel,
                                        Name             = r.Name,
                                        Description      = r.Description,
                                        FkRecipientTypeId = r.RecipientTypeId,
                                        FkCreatedBy   = model.UserIdentity.Id
                                    }
                                   );
            }
        }

        // A null ProcessingTime clears all seven duration parts together; otherwise each part is
        // copied as given, nulls included.
        serv.ProcessingTimeYears   = model.ProcessingTime?.Years;
        serv.ProcessingTimeMonths  = model.ProcessingTime?.Months;
        serv.ProcessingTimeDays    = model.ProcessingTime?.Days;
        serv.ProcessingTimeWeeks   = model.ProcessingTime?.Weeks;
        serv.ProcessingTimeHours   = model.ProcessingTime?.Hours;
        serv.ProcessingTimeMinutes = model.ProcessingTime?.Minutes;
        serv.ProcessingTimeSeconds = model.ProcessingTime?.Seconds;

        foreach (ServicesLegislation sl in serv.ServicesLegislations.ToList())
        {
            serv.ServicesLegislations.Remove(sl);
        }

        if (model.Legislations != null)
        {
            foreach (var l in model.Legislations)
            {
                Attachment? doc = null;
                if (l.Document != null && !string.IsNullOrEmpty(l.Document.Data))
                {
                    doc = new Attachment
                          {
                              Name        = l.Document.Name,
                              Mime        = l.Document.Mime,
                              Size        = l.Document.Size!.Value,
                              Data        = Convert.FromBase64String(l.Document.Data),
                              Created     = DateTime.Now,
                              FkCreatedBy = model.UserIdentity.Id,
                          };
                }

                var texts = new List<LegislationText>();
                // Texts must not be null for any legislation entry, or this loop throws.
                foreach (var t in l.Texts)
                {
                    texts.Add(
                              new LegislationText
                              {
                                  Language = t.Language,
                                  Name     = t.Name,
                                  Description = t.Description
                              }
                             );
                }

                // Only the key is set, so the link refers to the existing legislation by id; the
                // document and texts read above are not stored with it.
                serv.ServicesLegislations.Add(
                                              new ServicesLegislation
                                              {
                                                  FkLegislationId = l.LegislationId!.Value
                                              }
                                             );
            }
        }

        foreach (Requirement r in serv.Requirements.ToList())
        {
            serv.Requirements.Remove(r);
        }

        if (model.Requirements != null)
        {
            foreach (var r in model.Requirements)
            {
                // Only the key is set, so each entry links an existing requirement by id.
                serv.Requirements.Add(new Requirement
                                     {
                                         PkRequirementId = r.RequirementId!.Value
                                     }
                                     );
            }
        }

        // The loaded virtual-service row is replaced by a new object. With no Virtual block in the
        // request, Virtual is false and the other fields are null.
        serv.ServiceVirtual = new ServiceVirtual
                              {
                                  Virtual              = model.Virtual?.IsVirtual ?? false,
                                  Url                  = model.Virtual?.Url,
                                  ExternalSystemId     = model.Virtual?.ExternalSystemId,
                                  ProcessId            = model.Virtual?.ProcessId,
                                  CanExecutedByThirdParty = model.Virtual?.CanExecutedByThirdParty
        };
        
        // State support is handled the same way: the row is replaced, and a missing block gives
        // StateSupport false with null details.
        serv.ServiceSupport = new ServiceSupport()
                              {
                                  StateSupport     = model.StateSupport?.IsStateSupport ?? false,
                                  Url              = model.StateSupport?.Url,
                                  ExternalSystemId = model.StateSupport?.ExternalSystemId,
                                  ProcessId        = model.StateSupport?.ProcessId
                              };

        // The update stamp uses local time, as the attachment and link timestamps do.
        serv.Updated       = DateTime.Now;
        serv.FkUpdatedBy   =  model.UserIdentity.Id;

        // The save depends on the stored state. Approved records returned earlier, so only a state
        // matching one of these two cases gets saved here.
        switch (serv.FkRecordStateTypeId)
        {
            case 2:
                await this.serviceRepository.UpdateAsync(serv).ConfigureAwait(false);
                break;
            case 4:
            {
                // The profile used is the first one that satisfies the model's
                // CurrentCustomerIdCheck.
                ProfileModel? profile = profiles.FirstOrDefault(model.CurrentCustomerIdCheck);

                // If no profile matches, or the profile fails the ContainsExt check for permission
                // 33, Forbidden is returned and the changes made to the entity are not saved.
                if (profile == null || !profile.Permissions.ContainsExt(new[] { 33 }))
                {
                    return new GenericApiResponse(ErrorCodes.Forbidden);
                }

                await this.serviceRepository.UpdateAsync(serv).ConfigureAwait(false);
                break;
            }
        }

        // A state that matches neither case skips both save calls and still gets Ok.
        return GenericApiResponse.Ok;
    }
}
