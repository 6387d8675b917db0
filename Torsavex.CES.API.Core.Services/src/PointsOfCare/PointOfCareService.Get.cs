/*
 * Loads one version of a point of care for display. It reads the caller's profiles from the cache,
 * then loads the matching active, non-deleted record together with its address, channel, contacts,
 * texts, requirements, external systems, refusals and user links. It checks the caller's
 * permission on that record and maps it into a PointOfCareGetResultModel wrapped in a
 * GenericApiResponse. Any failure returns a response that carries only an error code and no data.
 * Names are chosen by the caller's language, and a second query tells whether the same point of
 * care has a version in an editing or approval state.
 */
using Torsavex.CES.API.Core.Data.Entities.Requirements;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Contacts;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare.Settings;
using Torsavex.CES.API.Core.Domain.Models.Services.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Models.Requirements;

namespace Torsavex.CES.API.Core.Services.PointsOfCare
{
    public partial class PointOfCareService : IPointOfCareService
    {
        /// <summary>
        /// Returns Ok with the mapped model in Data, or one of three codes:
        /// OperationFailedContactAdministrator when the profiles can't be read, InvalidValue when
        /// no matching record exists, and Unauthorized when the permission check fails.
        /// </summary>
        public async Task<GenericApiResponse> GetAsync(PointOfCareGetModel model)
        {
            //Profiles List
            var getProfiles = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");

            // The cache key is the user id followed directly by the username, so id 7 and username
            // ana give "7ana". Any non-Ok code from the cache is reported as the same generic
            // failure, and the original code is not passed on.
            if (getProfiles.Item1 != ErrorCodes.Ok) return new GenericApiResponse(ErrorCodes.OperationFailedContactAdministrator);

            var profiles = getProfiles.Item2;

            // Each Include loads a navigation that the mapping below reads. Contacts and
            // Requirements are included more than once so each can branch into different child
            // paths. The filter needs both id and version to match, so a version that is deleted
            // or not active counts as not found.
            var poc = await pointOfCareRepository.Select()
            .Include(x => x.FkOrganizationParent)
            .Include(x => x.ServicesPointsOfCares)
            .Include(x => x.PointOfCareTexts)
            .Include(x => x.FkAddress)
            .Include(x => x.Contacts)
            .ThenInclude(x => x.FkContactScope)
            .ThenInclude(x => x.ContactScopeTexts)

            .Include(x => x.Contacts)
            .ThenInclude(x => x.FkContactType)
            .ThenInclude(x => x.ContactTypeTexts)

            .Include(x => x.FkChannel)
            .ThenInclude(x => x.FkChannelType)
            .ThenInclude(x => x.ChannelTypeTexts)

            .Include(x => x.PointOfCareExternalSystems)
            .Include(x => x.Requirements).ThenInclude(x => x.RequirementTexts)
            .Include(x => x.Requirements).ThenInclude(x => x.FkDocumentAttachment)
            .Include(x => x.Requirements).ThenInclude(x => x.FkDocumentRelatedAttachment)
            .Include(x => x.FkApprovedByNavigation)
            .Include(x => x.PointOfCareRefusals)
            .Include(x => x.FkCreatedByNavigation)
            .Include(x => x.FkUpdatedByNavigation)
            .FirstOrDefaultAsync(x =>
                x.PkPointOfCareId == model.PointOfCareId && x.PkPointOfCareVersion == model.PointOfCareVersion && !x.Deleted && x.Active);



            // This one code covers unknown id/version pairs as well as deleted or inactive
            // versions, and the response does not tell them apart.
            if (poc == null)
                return new GenericApiResponse(ErrorCodes.InvalidValue);

            // The check runs only after loading because the helper takes the loaded entity along
            // with the user id and profiles.
            if (!PermissionsHelper.HasPointOfCarePermission(poc, model.UserIdentity.Id, profiles)) return new GenericApiResponse(ErrorCodes.Unauthorized);

            var result = new GenericApiResponse(ErrorCodes.Ok);

            // Address Location is set only when both the location id and version exist. Commas in
            // the coordinates become dots, so "38,72" becomes "38.72". Contact and requirement
            // names take the first text whose Language equals the caller's language, and stay null
            // when there is none. HaveAlreadyDraft runs a second database query over every version
            // of the same id, ignoring Deleted and Active. It is true when any version is Draft,
            // Submitted, PendingApproval or Refused, and that includes the loaded version itself.
            // The refusal fields come from the first loaded refusal, or are null if there is none.
            var getModel = new PointOfCareGetResultModel
            {

                PointOfCareId = poc.PkPointOfCareId,
                PointOfCareVersion = poc.PkPointOfCareVersion,
                PointOfCareApprovedVersion = poc.ApprovedVersion,
                Code = poc.Code,
                StartDate = poc.StartDate,
                EndDate = poc.EndDate,
                Organization = poc.FkOrganizationParent != null ? new IdVersion(poc.FkOrganizationParent.PkOrganizationId, poc.FkOrganizationParent.PkOrganizationVersion) : null,
                RecordStateTypeId = poc.FkRecordStateTypeId,
                PointOfCareActive = poc.PointOfCareActive,
                Generic1 = poc.Generic1,
                Generic2 = poc.Generic2,
                Generic3 = poc.Generic3,

                Address = new AddressModel
                {
                    Location = (poc.FkAddress?.FkLocationId != null &&
                                poc.FkAddress?.FkLocationVersion != null) ? new IdVersion(poc.FkAddress.FkLocationId, poc.FkAddress.FkLocationVersion) : null,
                    AddressId = poc.FkAddress?.PkAddressId,
                    ZipCode = poc.FkAddress?.ZipCode,
                    IslandId = poc.FkAddress?.FkIslandId,
                    CountyId = poc.FkAddress?.FkCountyId,
                    ParishId = poc.FkAddress?.FkParishId,
                    Locality = poc.FkAddress?.Locality,
                    Address = poc.FkAddress?.Address1,
                    Longitude = poc.FkAddress?.Longitude?.Replace(',', '.'),
                    Latitude = poc.FkAddress?.Latitude?.Replace(',', '.'),
                },

                Channel = new ChannelModel
                {
                    ChannelId = poc.FkChannel?.PkChannelId,
                    ChannelTypeId = poc.FkChannel?.FkChannelTypeId,
                },

                Contacts = poc.Contacts?.Select(c => new ContactModel
                {
                    ContactScopeId = c.FkContactScopeId,
                    ContactScopeName = c.FkContactScope?.ContactScopeTexts
                        .FirstOrDefault(t => t.Language == model.UserIdentity.Language)?.Name,
                    ContactTypeId = c.FkContactTypeId,
                    ContactTypeName = c.FkContactType?.ContactTypeTexts
                        .FirstOrDefault(t => t.Language == model.UserIdentity.Language)?.Name,
                    ContactValue = c.ContactValue
                }),
                ExternalSystems = poc.PointOfCareExternalSystems?.Select(es => new PointOfCareExternalSystemsModel
                { ExternalSystemId = es.PkPointOfCareExternalId, ExternalSystemName = es.ExternalSystemName }),

                Texts = poc.PointOfCareTexts?.Select(t => new PointOfCareTextsModel
                {
                    Name = t.Name,
                    Abreviation = t.Abreviation,
                    Description = t.Description,
                    Keywords = t.Keywords,
                    PreConditions = t.PreConditions,
                    VersionComments = t.VersionComments,
                    OpeningHours = t.OpeningHours,
                    AttendanceRestrictions = t.AttendanceRestrictions,
                    Language = t.Language
                }),

                Requirements = poc.Requirements?.Select(req => new RequirementModel
                {
                    RequirementId = req.PkRequirementId,
                    Name = req.RequirementTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language)?.Name,
                    Description = req.RequirementTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language)?.Description,
                    Document = req.FkDocumentAttachment == null
                        ? null
                        : new Domain.Models.Attachments.AttachmentModel
                        {
                            Id = req.FkDocumentAttachmentId,
                            Name = req.FkDocumentAttachment?.Name,
                            Mime = req.FkDocumentAttachment?.Mime,
                            Size = req.FkDocumentAttachment?.Size
                        },
                    ResultTypeId = req.FkResultTypeId,
                    DocumentRelated = req.FkDocumentRelatedAttachment == null
                        ? null
                        : new Domain.Models.Attachments.AttachmentModel
                        {
                            Id = req.FkDocumentRelatedAttachmentId,
                            Name = req.FkDocumentRelatedAttachment?.Name,
                            Mime = req.FkDocumentRelatedAttachment?.Mime,
                            Size = req.FkDocumentRelatedAttachment?.Size
                        }
                }),


                HaveAlreadyDraft = await pointOfCareRepository.AnyAsync(l => l.PkPointOfCareId == poc.PkPointOfCareId && (l.FkRecordStateTypeId == (short)RecordStateTypeEnum.Draft || l.FkRecordStateTypeId == (short)RecordStateTypeEnum.Submitted || l.FkRecordStateTypeId == (short)RecordStateTypeEnum.PendingApproval || l.FkRecordStateTypeId == (short)RecordStateTypeEnum.Refused)),

                /*Flow*/
                CreatedDate = poc.Created,
                CreatedBy = poc.FkCreatedByNavigation.Username,
                UpdatedDate = poc.Updated,
                UpdatedBy = poc.FkUpdatedByNavigation?.Username,
                ApprovedDate = poc.ApprovedDate,
                ApprovedBy = poc.FkApprovedByNavigation?.Username,
                RefusalType = poc.PointOfCareRefusals.FirstOrDefault()?.FkRefusalTypeId,
                RefusalText = poc.PointOfCareRefusals.FirstOrDefault()?.Description
                /*End Flow*/
            };

            // The collection properties hold LINQ Select projections, so their per-item mapping
            // runs when those collections are enumerated, for example during serialization, and
            // not at this point.
            result.Data = getModel;
            return result;
        }
    }
}
