/*
 * Deletes draft organizations, lists approved versions, clones an organization into a new draft,
 * and builds the hierarchy branch around an organization, plus two private checks used before
 * state changes. DeleteAsync loads one current version with its related data, requires the Draft
 * state, checks write permission on the organization and its parent, then hands the entity to
 * organizationRepository. GetHistoryAsync and CloneAsync read through organizationRepository and
 * CreateDraftFrom. GetTreeBranchAsync and ValidateForExtinction both read rows from
 * spHierarchicalRepository. ValidateOrganization returns a verdict and a message, and changes
 * nothing.
 */
#nullable disable
using System.ComponentModel.DataAnnotations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Data.Procedures;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Organizations;
using Torsavex.CES.API.Core.Domain.Models.TreeView;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq.Expressions;
using System;
using Torsavex.CES.API.Core.Data.Entities.Addresses;
using Torsavex.CES.API.Core.Data.Entities;
using Torsavex.CES.API.Core.Data.Entities.Attachments;
using Torsavex.CES.API.Core.Services.TreeView;
using Torsavex.CES.API.Core.Data.Entities.Services;
using System.Security.Cryptography;

using System.Xml.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Models.Locations;
using Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Services.Interfaces.Services;
using Torsavex.CES.API.Core.Data.Entities.Contacts;

namespace Torsavex.CES.API.Core.Services.Organizations
{
    public partial class OrganizationService : IOrganizationService
    {
        public async Task<GenericApiResponse> DeleteAsync(OrganizationDeleteModel model)
        {
            // Only the live row of this id and version qualifies: not deleted, active and not in
            // history. The parent include is what supplies the parent id to the permission check
            // below.
            var dbModel = await organizationRepository.Get()
                .Include(x => x.FkOrganizationParent)
                .Include(x => x.Contacts)
                .Include(o => o.FkAddress)
                .Include(o => o.FkIconAttachment)
                .Include(o => o.OrganizationTexts)
                .Include(o => o.OrganizationRelateds)
                .Include(x => x.OrganizationExternalSystems)
                .Include(o => o.OrganizationsOrganizationFkOrganizationParents)
                .Include(o => o.OrganizationsOrganizationFkOrganizations)
                .Include(o => o.PointsOfCareOrganizations)
                .Include(o => o.ServicesOrganizations)
                .Include(o => o.LocationsOrganizations)
                .Include(o => o.DocumentsOrganizations)
                .Include(o => o.PointsOfCares)
                .FirstOrDefaultAsync(x => x.PkOrganizationId == model.OrganizationId && x.PkOrganizationVersion == model.OrganizationVersion && !x.Deleted && x.Active && !x.InHistory);
            if (dbModel == null)
                return new(ErrorCodes.EntityNotFound);
            // The state check comes before the permission check, so a non-draft organization is
            // rejected with OrganizationNotInDraft whatever the caller's rights.
            if (dbModel.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft)
                return new(ErrorCodes.OrganizationNotInDraft);

            // Both the organization id and its parent id are passed; when there is no parent, 0
            // takes the parent's place in the list.
            var resultPermission = await PermissionsHelper.CheckPermission(model.UserIdentity,
                new List<int> { dbModel.PkOrganizationId, dbModel.FkOrganizationParent?.PkOrganizationId ?? 0 },
                (int)PermissionsEnum.Organizations_Write);
            // Any code other than OK is returned to the caller as the permission response itself,
            // and nothing is deleted.
            if (resultPermission.Code != ErrorCodes.OK)
                return resultPermission;

            await organizationRepository.DeleteAsync(dbModel);
            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> GetHistoryAsync(OrganizationGetHistoryModel model)
        {
            // The cache key joins the user id and username with no separator, so id 7 and username
            // "admin" give "7admin".
            var (error, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
            if (error != ErrorCodes.Success)
                return new(ErrorCodes.FailedToGetProfilesByIds);

            // Only versions with an ApprovedDate count. InHistory rows are not excluded, so
            // superseded approved versions appear next to the current one.
            var historyFiltered = organizationRepository.Select().Where(x => x.PkOrganizationId == model.OrganizationId && x.ApprovedDate != null && !x.Deleted && x.Active);

            var response = new GenericApiResponse(ErrorCodes.Success);

            // No ordering is applied, so the list order is whatever the query returns.
            // ApprovedDate.Value cannot fail here because the filter above already requires the
            // date.
            var pag = await historyFiltered.AsQueryable()
             .Select(o => new OrganizationGetHistoryResultModel()
             {
                 OrganizationId = o.PkOrganizationId,
                 OrganizationVersion = o.PkOrganizationVersion,
                 OrganizationApprovedDate = o.ApprovedDate.Value,
             }).ToListAsync();

            response.Data = pag;

            return response;
        }

        public async Task<GenericApiResponse> CloneAsync(OrganizationCloneModel model)
        {
            // A null result from CreateDraftFrom is treated as the source id and version not being
            // found.
            var organization = await CreateDraftFrom(new IdVersion(model.OrganizationId, model.OrganizationVersion), model.UserIdentity.Id, true);

            if (organization == null)
                return new(ErrorCodes.EntityNotFound);

            // The new draft is identified to the caller by its id, its version and its code.
            var response = new GenericApiResponse(ErrorCodes.Success)
            {
                Data = new { idOrganization = organization.PkOrganizationId, versionOrganization = organization.PkOrganizationVersion, code = organization.Code },
            };

            return response;
        }

        public async Task<GenericApiResponse> GetTreeBranchAsync(IdVersion organization)
        {
            var rootOrganizationsIds = new List<TreeViewIdResultModel>();

            // When organization is null, both arguments go through as null. Each row carries its
            // own id and version plus its parent's id and version.
            foreach (var hierarchy in await spHierarchicalRepository.GetReverseTreeViewAsync(organization?.Id, organization?.Version))
            {
                // Cancelled rows are skipped. A row whose parent was skipped finds no parent node
                // and is added as a root.
                if (hierarchy.FKRecordStateTypeId != (int)RecordStateTypeEnum.Cancelled)
                {
                    // Finds the parent's node among the nodes built so far; null means the parent
                    // has not been seen, or the row has no parent.
                    var parentOrganizationWithChildren = TreeViewService.FindId(rootOrganizationsIds, hierarchy.FkOrganizationParentId, hierarchy.FkOrganizationParentVersion);

                    // Searches the parent's children, or the roots when there is no parent, so a
                    // node seen earlier is reused rather than created twice.
                    var currentOrganizationWithChildren = TreeViewService.FindId(parentOrganizationWithChildren?.Children ?? rootOrganizationsIds, hierarchy.PkOrganizationId, hierarchy.PkOrganizationVersion);
                    if (currentOrganizationWithChildren == null)
                        currentOrganizationWithChildren = new TreeViewIdResultModel()
                        {
                            Id = hierarchy.PkOrganizationId,
                            Version = hierarchy.PkOrganizationVersion,
                            Children = new(),
                        };

                    if (parentOrganizationWithChildren != null)
                    {
                        // Contains stops the same node from being attached to a parent twice when
                        // rows repeat.
                        if (!parentOrganizationWithChildren.Children.Contains(currentOrganizationWithChildren))
                            parentOrganizationWithChildren.Children.Add(currentOrganizationWithChildren);
                    }
                    else
                        rootOrganizationsIds.Add(currentOrganizationWithChildren);
                }
            }

            // Only the first root is returned. For example, rows A (no parent) then B (parent A)
            // give A with B as its only child.
            var response = new GenericApiResponse()
            {
                Data = rootOrganizationsIds.FirstOrDefault(),
            };

            return response;
        }

        /// <summary>
        /// Checks run in order and the first failure returns false with its message. Passing all of
        /// them returns true with an empty message.
        /// </summary>
        private async Task<(bool Valid, string Error)> ValidateOrganization(Organization organization)
        {
            if (organization == null)
                return (false, "Organization object is null");


            // These two group types return valid at once, skipping the parent, name, NIPC, date
            // and required-field checks.
            if (organization.GroupName == (int)OrganizationGroupTypeEnum.RegionalPublicAdministration || organization.GroupName == (int)OrganizationGroupTypeEnum.LegislativeAssembly)
                return (true, string.Empty);


            // The parent must already be loaded on the entity; if it was not included by the
            // caller, the organization fails here.
            if (organization.FkOrganizationParent == null)
                return (false, "Organization Parent is null");

            // Only a parent in the Approved state is accepted.
            if (organization.FkOrganizationParent?.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
                return (false, "Organization Parent must be a published object");

            if (string.IsNullOrEmpty(organization.Name))
                return (false, "Organization Name is null or empty");
            if (string.IsNullOrEmpty(organization.Nipc))
                return (false, "Organization NIPC is null or empty");

            if (!organization.StartDate.HasValue)
                return (false, "Organization StartDate is null");

            // The parent must have a StartDate; a published parent without one is reported as an
            // error.
            if (!organization.FkOrganizationParent.StartDate.HasValue)
                return (false, "Organization Parent StartDate is null");
            // A start equal to the parent's start passes. A parent starting 2020-01-01 with a
            // child starting 2019-12-31 fails.
            if (organization.StartDate.Value < organization.FkOrganizationParent.StartDate.Value)
                return (false, "Start Date cannot be inferior than Organization StartDate");

            if (organization.EndDate.HasValue)
            {
                // The end date must be strictly after the start, so an end equal to the start is
                // rejected.
                if (organization.EndDate.Value <= organization.StartDate.Value)
                    return (false, "End Date cannot be inferior or equal than Organization StartDate");
            }


            // Each required foreign key and flag is checked in turn, and the first one missing is
            // the one reported.
            if (!organization.FkOrganizationTypeId.HasValue)
                return (false, "Organization OrganizationTypeId is null");
            if (!organization.FkEconomicActivityId.HasValue)
                return (false, "Organization EconomicActivityId is null");
            if (!organization.FkDivisionTypeId.HasValue)
                return (false, "Organization DivisionTypeId is null");
            if (!organization.FkDivisionId.HasValue)
                return (false, "Organization DivisionId is null");
            if (!organization.GroupName.HasValue)
                return (false, "Organization GroupName is null");
            if (!organization.FkAddressId.HasValue)
                return (false, "Organization AddressId is null");

            if (!organization.CanHaveServices.HasValue)
                return (false, "Organization CanHaveServices is null");

            if (!organization.CanHavePointsOfCare.HasValue)
                return (false, "Organization CanHavePointsOfCare is null");

            return (true, string.Empty);
        }

        /// <summary>
        /// Returns true when the organization has no children, or when every descendant returned by
        /// the tree query is Extinct.
        /// </summary>
        private async Task<bool> ValidateForExtinction(Organization organization)
        {
            // An empty child collection answers without querying the hierarchy. The collection
            // must be loaded for this count to reflect the data.
            if (organization.OrganizationsOrganizationFkOrganizationParents.Count == 0) return true;

            // The tree query returns the organization itself together with the rows below it.
            var treeViewData = await spHierarchicalRepository.GetTreeViewAsync
                (
                    organization.PkOrganizationId,
                    organization.PkOrganizationVersion
                );

            // Remove parent organization, since we only need to check children.
            treeViewData.Remove(treeViewData.FirstOrDefault(o => o.PkOrganizationId == organization.PkOrganizationId && o.PkOrganizationVersion == organization.PkOrganizationVersion));

            // Any descendant in a state other than Extinct, draft included, blocks extinction.
            if (treeViewData.Any(o => o.FKRecordStateTypeId != (int)RecordStateTypeEnum.Extinct)) return false;

            return true;
        }
    }
}
