/*
 * Loads one active, non-deleted organization version with its related data and maps it into a
 * response model for the caller. The user's cached profiles are read first, then the organization
 * is fetched in a single query with every navigation the mapping reads, then permission is checked
 * against that organization and those profiles. Each failure returns a response carrying only an
 * error code, and the checks run in a fixed order: cache, existence, then permission. On success
 * the data is flattened into an OrganizationGetResultModel, with texts for contacts and related
 * organizations chosen in the user's language.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Domain;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Contacts;
using Torsavex.CES.API.Core.Domain.Models.Organizations;
using Torsavex.CES.API.Core.Domain.Models.Organizations.Settings;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Organizations
{
    public partial class OrganizationService : Interfaces.Organizations.IOrganizationService
    {
        /// <summary>
        /// Returns a GenericApiResponse whose Data is the mapped organization on success, or a
        /// response with just an error code when profiles cannot be read, the id and version match
        /// nothing usable, or the user lacks permission.
        /// </summary>
        public async Task<GenericApiResponse> GetAsync(OrganizationGetModel model)
        {
            (ErrorCodes responseCode, var profiles) = await CacheManager.GetUserProfiles(model.UserIdentity.Id + model.UserIdentity.Username);

            // Profiles are cached under the user's id joined directly to the username, and any
            // non-Ok cache result stops the request before the database is queried.
            if (responseCode != ErrorCodes.Ok)
                return new GenericApiResponse(ErrorCodes.ErrorCacheProfiles);

            // Every navigation read during mapping is included here so that it is filled from this
            // query; Contacts and OrganizationRelateds are each included twice because a
            // ThenInclude chain follows only one path, and these collections need two paths each.
            // The filter requires the exact id and version pair, Deleted false and Active true, so
            // an inactive version of an existing organization is reported as an invalid id.
            var organization = await organizationRepository.Select()
                .Include(x => x.OrganizationTexts)
                .Include(x => x.FkAddress)
                .Include(x => x.Contacts)
                .ThenInclude(x => x.FkContactScope).ThenInclude(x => x.ContactScopeTexts)
                .Include(x => x.Contacts)
                .ThenInclude(x => x.FkContactType).ThenInclude(x => x.ContactTypeTexts)
                .Include(x => x.OrganizationRelateds)
                .ThenInclude(x => x.FkOrganizationRelated).ThenInclude(x => x.OrganizationTexts)
                .Include(x => x.OrganizationRelateds)
                .ThenInclude(x => x.FkOrganizationRelatedType).ThenInclude(x => x.OrganizationRelatedTypeTexts)
                .Include(x => x.OrganizationExternalSystems)
                .Include(x => x.FkIconAttachment)
                .Include(x => x.FkOrganizationParent)
                .Include(x => x.FkApprovedByNavigation)
                .Include(x => x.OrganizationRefusals)
                .Include(x => x.FkCreatedByNavigation)
                .Include(x => x.FkUpdatedByNavigation)
                .FirstOrDefaultAsync(x => x.PkOrganizationId == model.OrganizationId &&
                                          x.PkOrganizationVersion == model.OrganizationVersion &&
                                          x.Deleted == false && x.Active == true);

            // A missing, inactive or deleted version all end up here and are reported the same
            // way.
            if (organization == null)
                return new GenericApiResponse(ErrorCodes.ErrorInvalidEntityId);

            // Permission is checked only after loading because PermissionsHelper needs the
            // organization itself together with the profiles read from the cache.
            if (!PermissionsHelper.HasOrganizationPermission(organization, model.UserIdentity.Id, profiles))
                return new GenericApiResponse(ErrorCodes.ErrorNotPermission);

            // Contacts, ExternalSystems, OrganizationRelated and Texts are deferred LINQ
            // projections over the loaded collections, so their items are built only when the
            // result is enumerated. Localized names take the first text whose Language equals the
            // user's language and are null when there is none. Address is always created, and each
            // of its fields is null when the organization has no address. Location is set only
            // when both the location id and version are present. Coordinates swap a decimal comma
            // for a dot, so "38,72" becomes "38.72". Icon is null without an attachment; otherwise
            // its bytes are sent as Base64. UpdatedBy and ApprovedBy are null when no user is
            // linked. RefusalType and RefusalText both come from the first loaded refusal and are
            // null when there is none.
            var response = new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = new OrganizationGetResultModel
                {
                    OrganizationId = organization.PkOrganizationId,
                    OrganizationVersion = organization.PkOrganizationVersion,
                    OrganizationApprovedVersion = organization.ApprovedVersion,
                    Code =  organization.Code,
                    OrganizationTypeId = organization.FkOrganizationTypeId,
                    ParentOrganization = organization.FkOrganizationParent != null ? new IdVersion(organization.FkOrganizationParent.PkOrganizationId, organization.FkOrganizationParent.PkOrganizationVersion) : null,
                    RecordStateTypeId = organization.FkRecordStateTypeId,
                    EconomicActivityId = organization.FkEconomicActivityId,
                    StartDate = organization.StartDate,
                    EndDate = organization.EndDate,
                    GroupName = organization.GroupName,
                    Nipc = organization.Nipc,
                    CanHavePointsOfCare = organization.CanHavePointsOfCare,
                    CanHaveServices = organization.CanHaveServices,
                    DivisionId = organization.FkDivisionId,
                    DivisionTypeId = organization.FkDivisionTypeId,
                    National = organization.National,
                    OrganizationActive = organization.OrganizationActive,
                    Generic1 = organization.Generic1,
                    Generic2 = organization.Generic2,
                    Generic3 = organization.Generic3,
                    TreeOrder = organization.TreeOrder,
                    Address = new AddressModel
                    {
                        Location = (organization.FkAddress?.FkLocationId != null && organization.FkAddress?.FkLocationVersion != null) ? new IdVersion(organization.FkAddress.FkLocationId, organization.FkAddress.FkLocationVersion) : null,
                        AddressId = organization.FkAddress?.PkAddressId,
                        ZipCode = organization.FkAddress?.ZipCode,
                        IslandId = organization.FkAddress?.FkIslandId,
                        CountyId = organization.FkAddress?.FkCountyId,
                        ParishId = organization.FkAddress?.FkParishId,
                        Locality = organization.FkAddress?.Locality,
                        Address = organization.FkAddress?.Address1,
                        Longitude = organization.FkAddress?.Longitude?.Replace(',', '.'),
                        Latitude = organization.FkAddress?.Latitude?.Replace(',', '.')
                    },
                    Contacts = organization.Contacts?.Select(c => new ContactModel
                    {
                        ContactScopeId = c.FkContactScopeId,
                        ContactScopeName = c.FkContactScope?.ContactScopeTexts
                            .FirstOrDefault(t => t.Language == model.UserIdentity.Language)?.Name,
                        ContactTypeId = c.FkContactTypeId,
                        ContactTypeName = c.FkContactType?.ContactTypeTexts
                            .FirstOrDefault(t => t.Language == model.UserIdentity.Language)?.Name,
                        ContactValue = c.ContactValue
                    }),
                    ExternalSystems = organization.OrganizationExternalSystems?.Select(es => new OrganizationExternalSystemsModel
                    {
                        ExternalSystemId = es.PkOrganizationExternalId,
                        ExternalSystemName = es.ExternalSystemName
                    }),
                    OrganizationRelated = organization.OrganizationRelateds?.Select(oro => new OrganizationRelatedOrganizationsModel
                    {
                        OrganizationId = new IdVersion(oro.FkOrganizationRelatedId,oro.FkOrganizationRelatedVersion),
                        OrganizationName = oro.FkOrganizationRelated?.OrganizationTexts
                            .FirstOrDefault(t => t.Language == model.UserIdentity.Language)?.Name,
                        OrganizationRelatedTypeId = oro.FkOrganizationRelatedTypeId,
                        OrganizationRelatedTypeName = oro.FkOrganizationRelatedType?.OrganizationRelatedTypeTexts
                            .FirstOrDefault(t => t.Language == model.UserIdentity.Language)?.Name
                    }),
                    Texts = organization.OrganizationTexts?.Select(t => new OrganizationTextsModel
                    {   
                        Name = t.Name,
                        Abreviation = t.Abreviation,
                        Description = t.Description,
                        Keywords = t.Keywords,
                        Legislation = t.Legislation,
                        ManagerRoleDescription = t.ManagerRoleDescription,
                        Mission = t.Mission,
                        VersionComments = t.VersionComments,
                        Language = t.Language
                    }),
                    Icon = organization.FkIconAttachment == null ? null : new()
                    {
                        Name = organization.FkIconAttachment?.Name,
                        Mime = organization.FkIconAttachment?.Mime,
                        Size = organization.FkIconAttachment?.Size,
                        Data = Convert.ToBase64String(organization.FkIconAttachment?.Data)
                    },
                    CreatedDate = organization.Created,
                    CreatedBy = organization.FkCreatedByNavigation.Username,
                    UpdatedDate = organization.Updated,
                    UpdatedBy = organization.FkUpdatedByNavigation?.Username,
                    ApprovedDate = organization.ApprovedDate,
                    ApprovedBy = organization.FkApprovedByNavigation?.Username,
                    RefusalType = organization.OrganizationRefusals.FirstOrDefault()?.FkRefusalTypeId,
                    RefusalText = organization.OrganizationRefusals.FirstOrDefault()?.Description,
                }
            };
            // The Ok response carries the mapped model in Data, and its collection members are
            // still deferred projections at this point.
            return response;
        }
    }
}
