/*
 * Creates, deletes, clones and lists points of care, and builds the organization branch above one
 * of them. Each point of care row is keyed by id and version. CreateAsync takes a fresh id from
 * pointofcare_sequence and starts at version 1. CloneAsync goes through CreateDraftFrom, which
 * copies a stored version, with its texts, contacts, external systems, channel and address, into a
 * new Draft row. DeleteAsync only removes live Draft rows, and only after a permission check on
 * the parent organization. ValidatePointOfCare holds the checks used before publishing, and the
 * first one that fails supplies the message.
 */
using Torsavex.CES.API.Core.Data.Entities.Addresses;
using Torsavex.CES.API.Core.Data.Entities.Contacts;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Functions;
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Data.Procedures;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Contacts;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Organizations;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Models.TreeView;
using Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.PointsOfCare
{
    public partial class PointOfCareService : IPointOfCareService
    {

        #region "Methods"

        /// <summary>
        /// Builds a Draft at version 1 with a new id and code. Its Name is copied from the "pt"
        /// text, so Name is null when no such text is given or Texts is null. Every given text
        /// becomes a PointOfCareText row. The response carries the new id, version and code.
        /// </summary>
        public async Task<GenericApiResponse> CreateAsync(PointOfCareCreateModel model)
        {

            // Create new POC
            Data.Entities.PointsOfCare.PointsOfCare poc = new Data.Entities.PointsOfCare.PointsOfCare
            {
                PkPointOfCareId = await fnSequenceRepository.GetNextValueAsync("pointofcare_sequence"),
                PkPointOfCareVersion = 1,
                Code = await GenerateNewCode(),
                Name = model.Texts?.FirstOrDefault(t => t.Language == LanguagesEnum.pt.ToString())?.Name,
                FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft,
                PointOfCareTexts = model.Texts?.Select(t => new PointOfCareText
                {
                    Language = t.Language,
                    Name = t.Name,
                    Description = t.Description,
                    Abreviation = t.Abreviation,
                    Keywords = t.Keywords,
                    PreConditions = t.PreConditions,
                    VersionComments = t.VersionComments,
                    OpeningHours = t.OpeningHours,
                    AttendanceRestrictions = t.AttendanceRestrictions,
                }).ToList(),
                StartDate = model.StartDate,
                FkCreatedBy = model.UserIdentity.Id,
                FkOrganizationParentId = model.Organization?.Id,
                FkOrganizationParentVersion = model.Organization?.Version
            };

            // The point of care is written first. The organization link is attached afterwards and
            // saved with a second UpdateAsync call, only in the case that needs one.
            await pointOfCareRepository.AddAsync(poc, true);

            // Assign POC to organization
            if (model.Organization?.Id is not null
            && model.Organization?.Version is not null)
            {
                // The link is added only when the model gives both an organization id and version;
                // otherwise the parent foreign keys stay null and no link exists. The link starts
                // Approved on both its own and its parent state while the point of care itself is
                // still a Draft.
                poc.PointsOfCareOrganizations.Add(new PointsOfCareOrganization
                {
                    FkPointOfCareId = poc.PkPointOfCareId,
                    FkPointOfCareVersion = poc.PkPointOfCareVersion,
                    FkOrganizationParentId = model.Organization.Id.Value,
                    FkOrganizationParentVersion = model.Organization.Version.Value,
                    FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                    FkParentRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                    CreatedDate = System.DateTime.Now,
                });

                // Save
                await pointOfCareRepository.UpdateAsync(poc);
            }

            // Success
            return new GenericApiResponse(ErrorCodes.None) { Data = new { poc.PkPointOfCareId, poc.PkPointOfCareVersion, poc.Code } };
        }

        /// <summary>
        /// Looks up the exact id and version among live rows (not deleted, active, not in history)
        /// with related data loaded. A missing row and a non-draft row are both reported before
        /// permissions are checked.
        /// </summary>
        public async Task<GenericApiResponse> DeleteAsync(PointOfCareDeleteModel model)
        {
            Data.Entities.PointsOfCare.PointsOfCare poc = await pointOfCareRepository.Get().Include(x => x.ServicesPointsOfCares)
                .Include(x => x.PointsOfCareOrganizations)
                .Include(x => x.PointOfCareExternalSystems)
                .Include(x => x.FkChannel)
                .Include(x => x.PointOfCareTexts)
                .Include(x => x.FkAddress)
                .Include(x => x.Contacts)
                .Include(x => x.FkOrganizationParent)
                .Include(x => x.Requirements)
                .FirstOrDefaultAsync(x => x.PkPointOfCareId == model.PointOfCareId
                && x.PkPointOfCareVersion == model.PointOfCareVersion && !x.Deleted && x.Active && !x.InHistory);

            if (poc is null)
            {
                return new GenericApiResponse(ErrorCodes.PointOfCare_PointOfCareDoesNotExist);
            }

            if (poc.FkRecordStateTypeId is not (int)RecordStateTypeEnum.Draft)
            {
                // Only draft state can be deleted
                return new GenericApiResponse(ErrorCodes.PointOfCare_OnlyDraftCanBeDeleted);
            }

            // Permission is checked against the parent organization with the Creating right. When
            // no parent organization is loaded, the check uses organization id 0. Any code other
            // than NoErrors is passed back to the caller as it is.
            var deletePermission = await PermissionsHelper.CheckPermission(model.UserIdentity, poc.FkOrganizationParent?.PkOrganizationId ?? 0, (int)PermissionsEnum.Creating);
            if (deletePermission.Code != ErrorCodes.NoErrors) return deletePermission;

            await pointOfCareRepository.DeleteAsync(poc);

            return GenericApiResponse.Ok;
        }

        /// <summary>
        /// Returns id, version and approved date for every version of the id that has an approved
        /// date, is active and is not deleted. Versions already in history are included. The cached
        /// profiles only prove the user is known, and their content is discarded. The key is the id
        /// joined to the username as text, so Id 12 with Username x gives "12x".
        /// </summary>
        public async Task<GenericApiResponse> GetHistoryAsync(PointOfCareGetHistoryModel model)
        {
            // Validate Profile Users
            var (errorCode, _) = await CacheManager.GetUserProfiles(model.UserIdentity.Id + model.UserIdentity.Username);

            if (errorCode != ErrorCodes.None)
            {
                return new GenericApiResponse(ErrorCodes.PointOfCare_UserIdentityNotFound);
            }

            // Get approved versions
            var pocHistory = pointOfCareRepository.Select().Where(x => x.PkPointOfCareId == model.PointOfCareId
                                                                       // Approved record state
                                                                       && x.ApprovedDate != null
                                                                       // Its not deleted
                                                                       && !x.Deleted
                                                                       && x.Active);

            // ApprovedDate.Value cannot be null here because the filter above requires an approved
            // date.
            var response = new GenericApiResponse(ErrorCodes.None) { Data = await pocHistory.Select(o => new PointOfCareGetHistoryResultModel{
                PointOfCareId = o.PkPointOfCareId,
                PointOfCareVersion = o.PkPointOfCareVersion,
                PointOfCareApprovedDate = o.ApprovedDate.Value
            }).ToListAsync()
            };

            // Success
            return response;
        }

        /// <summary>
        /// Cloning makes a new point of care rather than a new version. Because newObj is set, the
        /// copy gets its own id, version 1 and a fresh code, and it carries no organization or
        /// service links. A null result only happens when the source id and version are not stored.
        /// </summary>
        public async Task<GenericApiResponse> CloneAsync(PointOfCareCloneModel model)
        {
            var clone = await CreateDraftFrom(new IdVersion(model.PointOfCareId, model.PointOfCareVersion), model.UserIdentity.Id, true);

            if (clone is null)
            {
                return new GenericApiResponse(ErrorCodes.PointOfCare_PointOfCareDoesNotExist);
            }

            // Success
            return new GenericApiResponse(ErrorCodes.None) { Data = new { clone.PkPointOfCareId, clone.PkPointOfCareVersion, clone.Code } };
        }

        /// <summary>
        /// Builds the chain of organizations above a point of care as a tree of id and version
        /// nodes, with the point of care as the last leaf. The tree is built from the rows of the
        /// reverse tree view for its parent organization, and only the first root is returned.
        /// </summary>
        public async Task<GenericApiResponse> GetTreeBranchAsync(IdVersion pointOfCare)
        {
            List<TreeViewIdResultModel> ids = new();

            var poc = await pointOfCareRepository.Select()
                .FirstOrDefaultAsync(s => s.PkPointOfCareId == pointOfCare.Id
                                       && s.PkPointOfCareVersion == pointOfCare.Version);
            if(poc is null)
            {
                return new GenericApiResponse(ErrorCodes.PointOfCare_PointOfCareDoesNotExist);
            }

            // Each row is placed under its parent if that parent is already in the tree; otherwise
            // it becomes a root. A row therefore needs its parent to appear earlier to be nested.
            // With rows A (no parent) and then B (parent A), the tree becomes A with child B.
            foreach (var result in await spHierarchicalRepository.GetReverseTreeViewAsync(poc.FkOrganizationParentId, poc.FkOrganizationParentVersion))
            {
                // Extinct organizations are left out. A child of an extinct organization then
                // finds no parent and becomes a root of its own.
                if (result.FKRecordStateTypeId == (int)RecordStateTypeEnum.Extinct)
                {
                    continue;
                }

                // Search for parent
                var parent = TreeView.TreeViewService.FindId(ids, result.FkOrganizationParentId, result.FkOrganizationParentVersion);

                // Search for current item
                var current = TreeView.TreeViewService.FindId(parent?.Children ?? ids, result.PkOrganizationId, result.PkOrganizationVersion);

                // A node met for the first time is created with an empty child list. One that was
                // already found is reused, so it is not added twice under the same parent.
                current ??= new TreeViewIdResultModel
                {
                    Id = result.PkOrganizationId,
                    Version = result.PkOrganizationVersion,
                    Children = new(),
                };

                if (parent != null)
                {
                    if (!parent.Children.Contains(current))
                    {
                        parent.Children.Add(current);
                    }
                }
                else
                {
                    ids.Add(current);
                }
            }

            // Add final node
            TreeViewIdResultModel lastNode = new() { Id = poc.PkPointOfCareId, Version = poc.PkPointOfCareVersion };
            // If no organization row survived, ids is empty and the point of care itself becomes
            // the only root. Continuing the example, a point of care under B gives A, then B, then
            // the point of care.
            TreeViewIdResultModel parentNode = ids.Any() ? TreeView.TreeViewService.FindId(ids, poc.FkOrganizationParentId, poc.FkOrganizationParentVersion) : null;
            if(parentNode is not null)
            {
                parentNode.Children.Add(lastNode);
            }
            else
            {
                ids.Add(lastNode);
            }
            // Only the first root is returned, so any other roots built above are dropped from the
            // response.
            return new GenericApiResponse() { Data = ids.FirstOrDefault() };
        }

        public async Task<List<Filter>> GetListAsync(ListModel model)
        {
            // An unknown language code gives null rather than an empty list.
            if (!System.Enum.IsDefined(typeof(LanguagesEnum), model.Lang))
                return null;

            // Deleted records are never listed; OnlyPublishState keeps the published ones only,
            // otherwise drafts are listed too.
            return await pointOfCareRepository.Select()
                .Include(x => x.PointOfCareTexts)
                .Where(o => !o.Deleted)
                .Where(o => model.OnlyPublishState ? o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved : o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved || o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Draft)
                .Select(e => new Filter
                {
                    Id3 = new IdVersion(e.PkPointOfCareId, e.PkPointOfCareVersion),
                    Name = e.PointOfCareTexts.FirstOrDefault(t => t.Language == model.Lang).Name,
                    State = e.FkRecordStateTypeId
                }).Distinct().OrderBy(o => o.Name).ToListAsync();
        }

        #region "Supporting methods"

        // Method to verify if PoCs are valid to be Published
        private async Task<(bool Valid, string ErrorMessage)> ValidatePointOfCare(Data.Entities.PointsOfCare.PointsOfCare poc)
        {
            // PointOfCare null
            if (poc is null)
            {
                // The checks run in a fixed order, and the first failure decides the message. A
                // point of care that passes all of them gives true with an empty message.
                return (false, "Point Of Care object is null");
            }

            // Name
            if (string.IsNullOrEmpty(poc.Name))
            {
                return (false, "Point Of Care Name is null or empty");
            }
            // Channel
            if (poc.FkChannel is null || poc.FkChannel.FkChannelTypeId is null)
            {
                return (false, "Point Of Care Channel is null");
            }

            // Organization
            if (poc.FkOrganizationParent is null)
            {
                // A null organization is rejected here, which is what lets the start date checks
                // below read the organization's dates.
                return (false, "Point Of Care Organization Id is null");
            }

            // The parent organization must be in the Approved state. A Draft or any other state
            // fails.
            if (poc.FkOrganizationParent?.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
            {
                return (false, "Organization Parent must be a published object");
            }


            // StartDate
            if (poc.StartDate is null)
            {
                return (false, "Start Date is null");
            }

            // The start date may equal the organization's start date but may not come before it.
            // An organization starting on day 10 allows a point of care starting on day 10 or
            // later.
            if (poc.StartDate.Value < poc.FkOrganizationParent.StartDate.Value)
            {
                return (false, "Start Date cannot be inferior than Organization StartDate");
            }

            if (poc.EndDate.HasValue)
            {
                // The end date must fall strictly after the point of care's own start date, so
                // equal dates fail. A missing end date skips this check.
                if (poc.EndDate.Value <= poc.StartDate.Value)
                {
                    return (false, "End Date cannot be inferior or equal than Organization StartDate");
                }
            }

            return (true, string.Empty);
        }

        // Method to verify if POC is valid to be Extinguished
        private async Task<bool> ValidateForExtinction(Data.Entities.PointsOfCare.PointsOfCare poc)
        {
            return true;
        }

        /// <summary>
        /// Copies the given version into a new Draft row and returns it, or null when that id and
        /// version do not exist. With newObj the copy is version 1 of a new point of care with its
        /// own id and code, and no organization or service links are carried over. Otherwise it
        /// becomes the next version of the same id.
        /// </summary>
        private async Task<Data.Entities.PointsOfCare.PointsOfCare> CreateDraftFrom(IdVersion pointOfCare, int UserId, bool newObj = false)
        {
            // Loads the source with the children that get copied. The source is not filtered by
            // Deleted, Active or InHistory, so any stored version can be copied.
            var oldPoc = await pointOfCareRepository.Select()
                .Include(x => x.Contacts)
                .Include(x => x.PointOfCareTexts)
                .Include(x => x.PointOfCareExternalSystems)
                .Include(x => x.PointsOfCareOrganizations)
                .Include(x => x.ServicesPointsOfCares)
                .Include(x => x.FkChannel)
                .Include(x => x.FkAddress)
                .FirstOrDefaultAsync(o => o.PkPointOfCareId == pointOfCare.Id && o.PkPointOfCareVersion == pointOfCare.Version);

            if (oldPoc == null)
                return null;

            var newPoc = await pointOfCareRepository.CloneAsync(oldPoc);
            // For a new version, the number is one past the highest stored version of that id, not
            // one past the source. Copying version 2 when versions 1 to 4 exist gives version 5.
            if (newObj)
            {
                newPoc.PkPointOfCareId = await fnSequenceRepository.GetNextValueAsync("pointofcare_sequence");
                newPoc.PkPointOfCareVersion = 1;
                newPoc.Code = await GenerateNewCode();
            }
            else
                newPoc.PkPointOfCareVersion = await pointOfCareRepository.Select().Where(x => x.PkPointOfCareId == pointOfCare.Id).MaxAsync(x => x.PkPointOfCareVersion) + 1;

            // The copy starts as an unapproved Draft outside history, whatever state the source had.
            newPoc.Created = System.DateTime.Now;
            // Approval and update fields are cleared, so the copy counts as never approved, with
            // the caller as its creator.
            newPoc.FkCreatedBy = UserId;
            newPoc.Updated = null;
            newPoc.FkUpdatedBy = null;
            newPoc.ApprovedDate = null;
            newPoc.FkApprovedBy = null;
            newPoc.ApprovedVersion = null;
            newPoc.InHistory = false;
            newPoc.FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft;

            // Zeroed identities make the database insert new rows for the new version: its own
            // channel and address, no longer listing the source, then its children.
            if (oldPoc.FkChannel != null)
            {
                oldPoc.FkChannel.PkChannelId = 0;
                oldPoc.FkChannel.PointsOfCares.Clear();
                newPoc.FkChannel = oldPoc.FkChannel;
            }
            if (oldPoc.FkAddress != null)
            {
                oldPoc.FkAddress.PkAddressId = 0;
                oldPoc.FkAddress.PointsOfCares.Clear();
                newPoc.FkAddress = oldPoc.FkAddress;
            }

            // The new row is added before its children are attached. The children then take its
            // version number and are written by the UpdateAsync at the end.
            await pointOfCareRepository.AddAsync(newPoc, true);

            foreach (var contact in oldPoc.Contacts)
            {
                // Contacts and texts get zero keys so they are stored as new rows. Only their
                // version reference is changed in this code.
                contact.PkContactId = 0;
                contact.FkPointOfCareVersion = newPoc.PkPointOfCareVersion;
                newPoc.Contacts.Add(contact);
            }
            foreach (var text in oldPoc.PointOfCareTexts)
            {
                text.PkPointOfCareTextId = 0;
                text.FkPointOfCareVersion = newPoc.PkPointOfCareVersion;
                newPoc.PointOfCareTexts.Add(text);
            }
            foreach (var external in oldPoc.PointOfCareExternalSystems)
            {
                // External system rows keep their own keys; only their version reference is
                // changed to the new version.
                external.FkPointOfCareVersion = newPoc.PkPointOfCareVersion;
                newPoc.PointOfCareExternalSystems.Add(external);
            }
            // The organization and service links are only carried over for a new version of the
            // same id. A new object starts without them.
            if (!newObj)
            {
                // The links move to the new version unapproved, with a fresh created date.
                foreach (var link in oldPoc.PointsOfCareOrganizations)
                {
                    link.FkPointOfCareVersion = newPoc.PkPointOfCareVersion;
                    link.CreatedDate = System.DateTime.Now;
                    link.ApprovedDate = null;
                    link.ObsoletedDate = null;
                    newPoc.PointsOfCareOrganizations.Add(link);
                }
                foreach (var link in oldPoc.ServicesPointsOfCares)
                {
                    link.FkPointOfCareVersion = newPoc.PkPointOfCareVersion;
                    link.CreatedDate = System.DateTime.Now;
                    link.ApprovedDate = null;
                    link.ObsoletedDate = null;
                    newPoc.ServicesPointsOfCares.Add(link);
                }
            }

            // Writes the attached children and link changes together. The returned entity has its
            // final id, version and code, which the callers send back.
            await pointOfCareRepository.UpdateAsync(newPoc);
            return newPoc;
        }

        #endregion

        #endregion
    }
}
