/*
 * UpdateAsync applies an edit request to one live version of a point of care, identified by id and
 * version. It first checks the caller's cached profiles. It then loads that version with its
 * related entities and rejects records that are missing or in a state that cannot be edited. An
 * Approved version is handed to CreateDraftFrom, and only the new draft's keys come back. Draft
 * and Refused versions are changed in place on the tracked entity and then saved through
 * pointOfCareRepository.UpdateAsync. Contacts, external systems, texts and requirements are
 * replaced wholesale from the model rather than merged.
 */
using Torsavex.CES.API.Core.Data.Entities;
using Torsavex.CES.API.Core.Data.Entities.Addresses;
using Torsavex.CES.API.Core.Data.Entities.Channels;
using Torsavex.CES.API.Core.Data.Entities.Contacts;
using Torsavex.CES.API.Core.Data.Entities.Divisions;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Requirements;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Enums;
using Torsavex.CES.API.Core.Data.Interfaces;
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Contacts;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Models.Requirements;
using Torsavex.CES.API.Core.Domain.Models.Services;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.Core.Mail;
using Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System;
using System.Linq.Expressions;
using System.Text.Json;

namespace Torsavex.CES.API.Core.Services.PointsOfCare
{
    public partial class PointOfCareService : IPointOfCareService
    {
        /// <summary>
        /// The early exits return ValidationFailure, PointOfInterestNotFound,
        /// PointOfInterestCannotBeEdited, PointOfInterestAlreadyBeingEdited or NotAuthorized. The
        /// approved path returns Success with the draft keys, and the in-place path returns Ok.
        /// </summary>
        public async Task<GenericApiResponse> UpdateAsync(PointOfCareUpdateModel model)
        {
            //validate user
            var userInfo = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
            // The profile cache key is the user id followed directly by the username, so id 42 and
            // username "admin" give "42admin". Any Item1 other than Success stops the update
            // before the database is read.
            if (userInfo.Item1 != ErrorCodes.Success)
            {
                return new GenericApiResponse(ErrorCodes.ValidationFailure);
            }

            // The related collections are eager-loaded so that they are tracked before they are
            // cleared and refilled below. The filter requires this exact version to be active, not
            // deleted and not in history, so an archived version yields null.
            Data.Entities.PointsOfCare.PointsOfCare poc = await pointOfCareRepository.Get()
                .Include(x => x.FkOrganizationParent)
                .Include(x => x.PointOfCareTexts)
                .Include(x => x.FkAddress.FkCounty)
                .Include(x => x.FkAddress.FkIsland)
                .Include(x => x.FkAddress.FkParish)
                .Include(x => x.Contacts)
                    .ThenInclude(y => y.FkContactType)
                .Include(x => x.FkChannel)
                .Include(x => x.ServicesPointsOfCares)
                    .ThenInclude(y => y.FkService)
                .Include(x => x.PointsOfCareOrganizations)
                .Include(x => x.PointOfCareExternalSystems)
                .Include(x => x.Requirements)
                .FirstOrDefaultAsync(x =>
                    x.PkPointOfCareId == model.PointOfCareId &&
                    x.PkPointOfCareVersion == model.PointOfCareVersion &&
                    (!x.Deleted) &&
                    x.Active &&
                    (!x.InHistory)
                    );

            if (poc is null)
            {
                // A version that is absent, deleted, inactive or in history gets this same
                // not-found code.
                return new GenericApiResponse(ErrorCodes.PointOfInterestNotFound);
            }

            // Only Draft, Refused and Approved records can be edited. Every other state
            // is rejected before anything is touched.
            if (poc.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft &&
                poc.FkRecordStateTypeId != (int)RecordStateTypeEnum.Refused &&
                poc.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
            {
                return new GenericApiResponse(ErrorCodes.PointOfInterestCannotBeEdited);
            }

            // An approved record is never edited in place. A new draft is created from the
            // requested id and version, and only its keys and code are returned. None of the
            // model's field values are applied to that draft here.
            if (poc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
            {
                // Any other version of the same point of care in Draft, Submitted, PendingApproval or
                // Refused state counts as an edit already under way. Only one working copy per
                // PkPointOfCareId is allowed.
                bool updated = await pointOfCareRepository.AnyAsync(l => (l.PkPointOfCareId == poc.PkPointOfCareId) &&
                                                            (l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Draft ||
                                                            l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Submitted ||
                                                            l.FkRecordStateTypeId == (int)RecordStateTypeEnum.PendingApproval ||
                                                            l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Refused));
                // The version just loaded is Approved, so it never matches its own row here. Only
                // another version of the same id can set this flag.
                if (updated)
                {
                    return new GenericApiResponse(ErrorCodes.PointOfInterestAlreadyBeingEdited);
                }

                // The draft replaces poc. Only its key pair and code leave the method, as an
                // anonymous object in Data.
                poc = await CreateDraftFrom(new IdVersion(model.PointOfCareId, model.PointOfCareVersion), model.UserIdentity.Id, false);
                return new GenericApiResponse(ErrorCodes.Success)
                {
                    Data = new
                    {
                        poc.PkPointOfCareId,
                        poc.PkPointOfCareVersion,
                        poc.Code,
                    }
                };
            }

            // Scalar fields are copied unconditionally, so a null or default value in the model
            // overwrites the stored one.
            poc.StartDate = model.StartDate;
            poc.EndDate = model.EndDate;
            poc.PointOfCareActive = model.PointOfCareActive;
            poc.Generic1 = model.Generic1;
            poc.Generic2 = model.Generic2;
            poc.Generic3 = model.Generic3;

            //Organization
            poc.FkOrganizationParentId = model.Organization?.Id;
            // The parent keys are set from the model before the link row is compared. The
            // comparison below therefore checks the existing link against the new values.
            poc.FkOrganizationParentVersion = model.Organization?.Version;
            // Only the first link row is examined. The branches below leave at most one row in the
            // collection.
            var orgAux = poc.PointsOfCareOrganizations.FirstOrDefault();
            // Both id and version must be present. If either is missing, the parent keys end up
            // partly or fully null and every link row is removed.
            if (model.Organization?.Id is not null && model.Organization?.Version is not null)
            {
                // For example, a link row 7/2 with model 7/2 keeps the row. A model of 7/3 clears
                // it and adds a fresh row.
                if (orgAux is not null &&
                    orgAux.FkOrganizationParentId == poc.FkOrganizationParentId &&
                    orgAux.FkOrganizationParentVersion == poc.FkOrganizationParentVersion)
                {
                    //same organization... nothing to do
                }
                else
                {
                    // The new link row is stored with both state columns set to Approved, whatever
                    // the point of care's own state, and CreatedDate is taken from local time.
                    poc.PointsOfCareOrganizations.Clear();
                    //new organization
                    poc.PointsOfCareOrganizations.Add(new PointsOfCareOrganization
                    {
                        FkPointOfCareId = poc.PkPointOfCareId,
                        FkPointOfCareVersion = poc.PkPointOfCareVersion,
                        FkOrganizationParentId = model.Organization.Id.Value,
                        FkOrganizationParentVersion = model.Organization.Version.Value,
                        FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                        FkParentRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                        CreatedDate = DateTime.Now
                    });
                }
            }
            else
            {
                poc.PointsOfCareOrganizations.Clear();
            }

            //Address
            poc.FkAddress ??= new Address();
            // The address entity is created before this check, so a point of care without an
            // address gains an empty one even when model.Address is null. A null model address
            // otherwise leaves the stored fields untouched.
            if (model.Address is not null)
            {
                poc.FkAddress.FkLocationId = model.Address.Location?.Id;              //FKLocationId is optional
                poc.FkAddress.FkLocationVersion = model.Address.Location?.Version;
                poc.FkAddress.ZipCode = model.Address.ZipCode;
                poc.FkAddress.FkIslandId = model.Address.IslandId;
                poc.FkAddress.FkCountyId = model.Address.CountyId;
                poc.FkAddress.FkParishId = model.Address.ParishId;
                poc.FkAddress.Locality = model.Address.Locality;
                poc.FkAddress.Address1 = model.Address.Address;
                poc.FkAddress.Longitude = model.Address.Longitude;
                poc.FkAddress.Latitude = model.Address.Latitude;
                // The creator column is overwritten with the current editor on every edit,
                // including edits to an existing address.
                poc.FkAddress.FkCreatedBy = model.UserIdentity.Id;
            }


            //Contacts
            poc.FkChannel = model.Channel is null ? null : poc.FkChannel ?? (poc.FkChannel = new Data.Entities.Channels.Channel { FkCreatedBy = model.UserIdentity.Id });
            // A null model.Channel detaches the channel. Otherwise the existing channel is kept,
            // or a new one is created with the editor as creator. The channel type is overwritten
            // only when one is supplied.
            if (poc.FkChannel is not null && model.Channel.ChannelTypeId.HasValue)
            {
                poc.FkChannel.FkChannelTypeId = (int)model.Channel.ChannelTypeId;
            }
            // ToList takes a copy so the collection is not modified while it is enumerated. Every
            // existing contact is removed, so a null model.Contacts leaves none.
            foreach (var c in poc.Contacts.ToList())
            {
                poc.Contacts.Remove(c);
            }

            if (model.Contacts is not null)
            {
                foreach (var c in model.Contacts)
                {
                    // New contacts are linked through the navigation collection, so no
                    // point-of-care key is set on them here.
                    poc.Contacts.Add(
                        new Contact
                        {
                            FkContactScopeId = c.ContactScopeId,
                            FkContactTypeId = c.ContactTypeId,
                            ContactValue = c.ContactValue,
                            FkCreatedBy = model.UserIdentity.Id
                        });
                }
            }



            //External systems
            foreach (var c in poc.PointOfCareExternalSystems.ToList())
            {
                // This uses the same copy-then-remove pattern as contacts, so a null
                // model.ExternalSystems clears every row.
                poc.PointOfCareExternalSystems.Remove(c);
            }

            if (model.ExternalSystems is not null)
            {
                foreach (var c in model.ExternalSystems)
                {
                    // The model's ExternalSystemId is cast to int and becomes the row's
                    // PkPointOfCareExternalId.
                    poc.PointOfCareExternalSystems.Add(
                        new PointOfCareExternalSystem
                        {
                            PkPointOfCareExternalId = (int)c.ExternalSystemId,
                            ExternalSystemName = c.ExternalSystemName
                        });
                }
            }



            //Texts
            poc.PointOfCareTexts.Clear();
            // The texts were already cleared, so a null model.Texts leaves no texts while poc.Name
            // keeps its old value.
            if (model.Texts is not null)
            {
                foreach (var c in model.Texts)
                {
                    poc.PointOfCareTexts.Add(
                        new PointOfCareText
                        {
                            Language = c.Language,
                            Name = c.Name,
                            Description = c.Description,
                            Abreviation = c.Abreviation,
                            Keywords = c.Keywords,
                            PreConditions = c.PreConditions,
                            VersionComments = c.VersionComments,
                            OpeningHours = c.OpeningHours,
                            AttendanceRestrictions = c.AttendanceRestrictions
                        });
                }
                // Name mirrors the text whose language is "pt". If there is no such text, Name
                // becomes null.
                poc.Name = poc.PointOfCareTexts.FirstOrDefault(t => t.Language == LanguagesEnum.pt.ToString())?.Name;
            }


            //Requirements
            foreach (var c in poc.Requirements.ToList())
            {
                // Every requirement is removed before the model's list is applied, so a null list
                // clears them all.
                poc.Requirements.Remove(c);
            }
            if (model.Requirements is not null)
            {
                foreach (var c in model.Requirements)
                {
                    // Each requirement is added with only its key set from the model.
                    poc.Requirements.Add(
                        new Requirement
                        {
                            PkRequirementId = (int)c.RequirementId
                        });
                }
            }


            //Update
            poc.Updated = DateTime.Now;
            // The update stamp uses local time and the editor's id, both set before the permission
            // check below.
            poc.FkUpdatedBy = model.UserIdentity.Id;
            // Only Draft and Refused reach this switch, because Approved returned
            // earlier. A Refused record is saved only when the caller holds the point-of-care
            // Updating permission. Without it the method returns NotAuthorized and
            // nothing is persisted, even though the tracked entity was already changed in memory.
            switch (poc.FkRecordStateTypeId)
            {
                case (int)RecordStateTypeEnum.Draft:
                    // A Draft record is saved without any permission check beyond the profile
                    // lookup at the start.
                    await pointOfCareRepository.UpdateAsync(poc);
                    break;

                case (int)RecordStateTypeEnum.Refused:
                    // Item2 holds the user's profiles. Only the profile whose tree holds the parent
                    // organization is checked.
                    var info = userInfo.Item2.FirstOrDefault(i => i.TreeOrganizations.ContainsExt(poc.FkOrganizationParentId ?? 0));
                    // A null parent organization is looked up as 0. The caller needs a profile
                    // whose tree matches that id and whose permissions include Updating.
                    if (info is null || !info.Permissions.ContainsExt(new[] { (int)PermissionsEnum.Updating }))
                    {
                        return new GenericApiResponse(ErrorCodes.NotAuthorized);
                    }
                    await pointOfCareRepository.UpdateAsync(poc);
                    break;

                // After the state checks above, no other state reaches this switch, and this
                // branch would return Ok without saving.
                default:
                    break;
            }

            // Ok carries no data, unlike the approved path, which returns the draft's keys.
            return GenericApiResponse.Ok;
        }
    }
}
