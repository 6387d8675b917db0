/*
 * Creates and edits organization records through organizationRepository, using CacheManager for
 * user profiles and SignalR sessions and notificationsHubContext to push messages. CreateAsync
 * takes an id from a sequence, saves version 1 as a Draft, links it to an optional parent, then
 * tells every connected SignalR session to refresh its token. UpdateAsync loads one exact live
 * version. For an Approved version it only spawns a new draft via CreateDraftFrom and returns that
 * draft's id. For Draft or Refused versions it overwrites the fields and rebuilds the child
 * collections before saving, and a Refused version also needs write permission.
 */
using Torsavex.CES.API.Core.Data;
using Torsavex.CES.API.Core.Data.Entities.Attachments;
using Torsavex.CES.API.Core.Data.Entities.Contacts;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Functions;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Organizations;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using LinqKit;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Organizations
{
    public partial class OrganizationService : IOrganizationService
    {
        /// <summary>
        /// The new record's key is the next value of "organization_sequence" paired with version 1,
        /// and its code comes from GenerateNewCode. The response carries that key and code so the
        /// caller can address the draft in later UpdateAsync calls.
        /// </summary>
        public async Task<GenericApiResponse> CreateAsync(OrganizationCreateModel model)
        {
            // Name copies the Name of the text whose Language equals the pt enum name, so it is
            // null when Texts is null or has no pt entry. OrganizationTexts is also null when
            // Texts is null. TreeOrder starts at 1 and is replaced only when a parent is found
            // below.
            var org = new Organization
            {
                PkOrganizationId = await fnSequenceRepository.GetNextValueAsync("organization_sequence"),
                PkOrganizationVersion = 1,
                Code = await GenerateNewCode(),
                Name = model.Texts?.FirstOrDefault(t => t.Language == LanguagesEnum.pt.ToString())?.Name,
                FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft,
                OrganizationTexts = model.Texts?.Select(t => new OrganizationText
                {
                    Language = t.Language,
                    Name = t.Name,
                    Description = t.Description,
                    Abreviation = t.Abreviation,
                    Keywords = t.Keywords,
                    Legislation = t.Legislation,
                    ManagerRoleDescription = t.ManagerRoleDescription,
                    Mission = t.Mission,
                    VersionComments = t.VersionComments
                })
                .ToList(),
                StartDate = model.StartDate,
                FkCreatedBy = model.UserIdentity.Id,
                FkOrganizationParentId = model.ParentOrganization?.Id,
                FkOrganizationParentVersion = model.ParentOrganization?.Version,
                TreeOrder = 1
            };

            // The organization is stored before any parent link is attached, and the link is saved
            // by the UpdateAsync call further down.
            await organizationRepository.AddAsync(org, true);

            // The link row needs both Id and Version. FkOrganizationParentId and
            // FkOrganizationParentVersion above are already set even when only one of them is
            // supplied, and in that case no link row is made.
            if (model.ParentOrganization != null && model.ParentOrganization.Id != null && model.ParentOrganization.Version != null)
            {
                //add new organizationOrganization
                org.OrganizationsOrganizationFkOrganizations.Add(new OrganizationsOrganization
                {
                    FkOrganizationId = org.PkOrganizationId,
                    FkOrganizationVersion = org.PkOrganizationVersion,
                    FkOrganizationParentId = model.ParentOrganization.Id.Value,
                    FkOrganizationParentVersion = model.ParentOrganization.Version.Value,
                    FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                    FkParentRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                    CreatedDate = DateTime.Now
                });

                // The parent is loaded with its child links so their count can set this
                // organization's position among its siblings.
                var parent = await organizationRepository.Select()
                    .Include(x => x.OrganizationsOrganizationFkOrganizationParents)
                    .FirstOrDefaultAsync(o => o.PkOrganizationId == model.ParentOrganization.Id && o.PkOrganizationVersion == model.ParentOrganization.Version);
                // If no parent matches the id and version, GroupName stays unset and TreeOrder
                // stays 1, but the link row is still saved.
                if (parent != null)
                {
                    org.GroupName = parent.GroupName;
                    // Example: a parent whose loaded child-link collection holds 3 entries gives
                    // TreeOrder 4.
                    org.TreeOrder = parent.OrganizationsOrganizationFkOrganizationParents.Count + 1;
                }
                await organizationRepository.UpdateAsync(org);
            }
            // Notificar os que estão online
            foreach (string? onLineUser in await CacheManager.SignalRSessions.GetAllKeysAsync())
            {
                // Each cache key is an online user's session key and its value is a SignalR
                // connection id. A null key is looked up as an empty string.
                string? connectionId = await CacheManager.SignalRSessions.GetAsync(onLineUser ?? "");
                // Sessions with no stored connection id are skipped.
                if (!string.IsNullOrEmpty(connectionId))
                {
                    // Every session with a stored connection id gets the message, not only the
                    // user who made the change.
                    await notificationsHubContext.Clients.Client(connectionId).SendAsync("NeedRefreshToken");
                }
            }

            return new GenericApiResponse(ErrorCodes.Ok) { Data = new { OrganizationId = org.PkOrganizationId, OrganizationVersion = org.PkOrganizationVersion, Code = org.Code } };

        }

        /// <summary>
        /// The method returns as soon as it meets a missing profile, a missing record or a
        /// non-editable state. An Approved version ends in the draft-creation branch without
        /// applying the model's field values.
        /// </summary>
        public async Task<GenericApiResponse> UpdateAsync(OrganizationUpdateModel model)
        {
            // Identificar os perfis do utilizador na organizacao
            var (errorCode, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
            // Any error from the profile lookup becomes UserProfilesNotFound. Profiles are read
            // first because the Refused branch needs them.
            if (errorCode != ErrorCodes.Ok)
                return new GenericApiResponse(ErrorCodes.UserProfilesNotFound);

            // Only the exact id and version is loaded, and only if it is not deleted, is active
            // and is not in history. Every collection that is rebuilt below is included, so their
            // current rows are loaded.
            var org = organizationRepository.Get()
            .Include(x => x.OrganizationExternalSystems)
            .Include(x => x.OrganizationRelateds)
            .Include(x => x.OrganizationTexts)
            .Include(x => x.FkAddress.FkIsland)
            .Include(x => x.FkAddress.FkCounty)
            .Include(x => x.FkAddress.FkParish)
            .Include(x => x.Contacts)
            .Include(x => x.FkOrganizationParent)
            .Include(x => x.FkIconAttachment)
            .Include(x => x.OrganizationsOrganizationFkOrganizations)
            .FirstOrDefault(x => x.PkOrganizationId == model.OrganizationId && x.PkOrganizationVersion == model.OrganizationVersion && x.Deleted == false && x.Active == true && x.InHistory == false);
            if (org == null)
                return new GenericApiResponse(ErrorCodes.OrganizationNotFound);
            // Only Draft, Refused and Approved versions can be edited; Submitted, PendingApproval
            // and other states are rejected.
            if (org.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft && org.FkRecordStateTypeId != (int)RecordStateTypeEnum.Refused && org.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
                return new GenericApiResponse(ErrorCodes.ActionNotAllowedForCurrentRecordState);

            //if org is committed then create draft
            if (org.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
            {
                // An approved version may spawn a draft only when no version with the same
                // organization id is open as Draft, Submitted, Refused or PendingApproval.
                if (await organizationRepository.AnyAsync(l => l.PkOrganizationId == org.PkOrganizationId && (l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Draft || l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Submitted || l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Refused || l.FkRecordStateTypeId == (int)RecordStateTypeEnum.PendingApproval)))
                    return new GenericApiResponse(ErrorCodes.OrganizationAlreadyHasAnotherVersionOpen);

                // The response holds the new draft's id and version. None of the model's other
                // fields are written in this path, so the caller must call UpdateAsync again
                // against that draft.
                org = await CreateDraftFrom(new IdVersion(model.OrganizationId, model.OrganizationVersion), model.UserIdentity.Id, false);

                return new GenericApiResponse(ErrorCodes.Ok) { Data = new { OrganizationId = org.PkOrganizationId, OrganizationVersion = org.PkOrganizationVersion, Code = org.Code } };
            }

            // Scalar fields are copied as given, so a null in the model clears the stored value.
            org.StartDate = model.StartDate;
            org.EndDate = model.EndDate;
            org.GroupName = model.GroupName;
            org.Nipc = model.Nipc;
            org.CanHavePointsOfCare = model.CanHavePointsOfCare;
            org.CanHaveServices = model.CanHaveServices;
            org.FkDivisionId = model.DivisionId;
            org.FkDivisionTypeId = model.DivisionTypeId;
            org.National = model.National;
            org.FkOrganizationTypeId = model.OrganizationTypeId;
            org.FkEconomicActivityId = model.EconomicActivityId;
            org.OrganizationActive = model.OrganizationActive;
            org.Generic1 = model.Generic1;
            org.Generic2 = model.Generic2;
            org.Generic3 = model.Generic3;
            // The parent foreign keys follow the model even when only one of Id and Version is
            // given. The link rows below are kept only for a complete pair.
            org.FkOrganizationParentId = model.ParentOrganization?.Id;
            org.FkOrganizationParentVersion = model.ParentOrganization?.Version;
            if (model.ParentOrganization != null && model.ParentOrganization.Id != null && model.ParentOrganization.Version != null)
            {
                // Only the first existing link is compared. If it already points to the same
                // parent id and version it is kept with its original CreatedDate. Otherwise every
                // link is replaced, e.g. an existing link to parent 10 version 2 is dropped when
                // the model names 10 version 3.
                var parent = org.OrganizationsOrganizationFkOrganizations.FirstOrDefault();
                if (parent is null || parent.FkOrganizationParentId != org.FkOrganizationParentId || parent.FkOrganizationParentVersion != org.FkOrganizationParentVersion)
                {
                    org.OrganizationsOrganizationFkOrganizations.Clear();
                    org.OrganizationsOrganizationFkOrganizations.Add(new OrganizationsOrganization
                    {
                        FkOrganizationId = org.PkOrganizationId,
                        FkOrganizationVersion = org.PkOrganizationVersion,
                        FkOrganizationParentId = model.ParentOrganization.Id.Value,
                        FkOrganizationParentVersion = model.ParentOrganization.Version.Value,
                        FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                        FkParentRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                        CreatedDate = DateTime.Now
                    });
                }
            }
            else
                org.OrganizationsOrganizationFkOrganizations.Clear();

            // A null Icon removes the icon. An Icon with empty Data keeps the current attachment.
            // Non-empty Data always makes a new Attachment; Size.Value throws when Size is null,
            // and FromBase64String throws FormatException on data that is not Base64.
            if (model.Icon != null)
            {
                if (!string.IsNullOrEmpty(model.Icon.Data))
                {
                    org.FkIconAttachment = new Attachment
                    {
                        Name = model.Icon.Name,
                        Mime = model.Icon.Mime,
                        Size = model.Icon.Size.Value,
                        Data = Convert.FromBase64String(model.Icon.Data),
                        Created = DateTime.Now,
                        FkCreatedBy = model.UserIdentity.Id
                    };
                }
            }
            else
                org.FkIconAttachment = null;


            //Address
            if (org.FkAddress == null)
                org.FkAddress = new Data.Entities.Addresses.Address();

            // An address row was created just above if one was missing, so when model.Address is
            // null the organization still gets an address, left empty or unchanged.
            if (model.Address != null)
            {
                org.FkAddress.FkLocationId = model.Address.Location?.Id;
                org.FkAddress.FkLocationVersion = model.Address.Location?.Version;
                org.FkAddress.ZipCode = model.Address.ZipCode;
                org.FkAddress.FkIslandId = model.Address.IslandId;
                org.FkAddress.FkCountyId = model.Address.CountyId;
                org.FkAddress.FkParishId = model.Address.ParishId;
                org.FkAddress.Locality = model.Address.Locality;
                org.FkAddress.Address1 = model.Address.Address;
                org.FkAddress.Longitude = model.Address.Longitude;
                org.FkAddress.Latitude = model.Address.Latitude;
                org.FkAddress.FkCreatedBy = model.UserIdentity.Id;
            }

            //Contacts
            //contacts need to be edited individually because it is not required the id of the contact item
            foreach (var item in org.Contacts)
                org.Contacts.Remove(item);

            // Contacts from the model are added as new rows without ids, each recorded as created
            // by the current user.
            if (model.Contacts != null)
            {
                foreach (var item in model.Contacts)
                    org.Contacts.Add(new Data.Entities.Contacts.Contact
                    {
                        FkContactScopeId = item.ContactScopeId,
                        FkContactTypeId = item.ContactTypeId,
                        ContactValue = item.ContactValue,
                        FkCreatedBy = model.UserIdentity.Id
                    });
            }

            foreach (var item in org.OrganizationExternalSystems)
                org.OrganizationExternalSystems.Remove(item);

            if (model.ExternalSystems != null)
            {
                // ExternalSystemId.Value throws InvalidOperationException when the id is null. The
                // model's id is used directly as the row's key.
                foreach (var item in model.ExternalSystems)
                    org.OrganizationExternalSystems.Add(new Data.Entities.Organizations.OrganizationExternalSystem
                    {
                        PkOrganizationExternalId = item.ExternalSystemId.Value,
                        ExternalSystemName = item.ExternalSystemName,
                    });
            }
            foreach (var item in org.OrganizationRelateds)
                org.OrganizationRelateds.Remove(item);

            if (model.OrganizationRelated != null)
            {
                // Each related entry needs OrganizationId.Id, OrganizationId.Version and
                // OrganizationRelatedTypeId. Any null among them throws InvalidOperationException.
                foreach (var item in model.OrganizationRelated)
                    org.OrganizationRelateds.Add(new Data.Entities.Organizations.OrganizationRelated
                    {
                        FkOrganizationRelatedId = item.OrganizationId.Id.Value,
                        FkOrganizationRelatedVersion = item.OrganizationId.Version.Value,
                        FkOrganizationRelatedTypeId = item.OrganizationRelatedTypeId.Value,
                    });
            }

            // Texts are cleared whether or not the model sends any. A null Texts leaves no texts,
            // while Name keeps its previous value because it is recomputed only inside the block.
            org.OrganizationTexts.Clear();
            if (model.Texts != null)
            {
                foreach (var t in model.Texts)
                {
                    org.OrganizationTexts.Add(new OrganizationText
                    {
                        Language = t.Language,
                        Name = t.Name,
                        Description = t.Description,
                        Abreviation = t.Abreviation,
                        Keywords = t.Keywords,
                        Legislation = t.Legislation,
                        ManagerRoleDescription = t.ManagerRoleDescription,
                        Mission = t.Mission,
                        VersionComments = t.VersionComments
                    });
                }
                // Name again follows the pt text and becomes null if the new set has no pt entry.
                org.Name = org.OrganizationTexts.FirstOrDefault(t => t.Language == LanguagesEnum.pt.ToString())?.Name;
            }

            // Audit fields are set on the organization itself, and the stored record only changes
            // if a branch below saves it.
            org.Updated = DateTime.Now;
            org.FkUpdatedBy = model.UserIdentity.Id;

            // After the earlier checks and the Approved return, only Draft and Refused versions
            // reach this switch.
            switch (org.FkRecordStateTypeId)
            {
                case (int)RecordStateTypeEnum.Draft:
                    {
                        await organizationRepository.UpdateAsync(org);
                        break;
                    }
                case (int)RecordStateTypeEnum.Refused:
                    {
                        // Draft saves need no permission check. A Refused version needs a profile
                        // matched by ContainsExt against the organization id and the parent's id,
                        // using 0 when there is no parent.
                        var profile = profiles.FirstOrDefault(p => p.TreeOrganizations.ContainsExt(org.PkOrganizationId, org.FkOrganizationParent?.PkOrganizationId ?? 0));
                        // The matched profile must hold Organizations_Write or
                        // Organizations_WriteandPublish, or nothing is saved.
                        if (profile == null || !profile.Permissions.ContainsExt((int)PermissionsEnum.Organizations_Write, (int)PermissionsEnum.Organizations_WriteandPublish))
                            return new GenericApiResponse(ErrorCodes.NoPermissionsForTheAction);

                        await organizationRepository.UpdateAsync(org);
                        break;
                    }
                default:
                    break;
            }

            // Unlike the draft-creation branch, this success response carries no data, because the
            // id and version are the ones the caller sent.
            return GenericApiResponse.Ok;
        }
    }
}
