/*
 * Makes Draft versions of organizations by copying an existing version and its child rows, judges
 * whether the differences between two versions need elevated permission, and builds a tree of
 * approved organizations below a starting point. CreateDraftFrom loads one exact version with its
 * linked collections and clones it. It then sets the new id and version, resets the audit and
 * approval fields, inserts the row, and points the copied child rows at the new version before
 * saving again. GetFullHierarchicalTreeAsync recurses through parent-to-child links, and at each
 * level it queries with the predicate from ParentOrChild, which in every branch matches only
 * Approved rows.
 */
using System;
using System.Linq;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Users;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Organizations;
using Torsavex.CES.API.Core.Domain.Models.TreeView;
using Torsavex.CES.API.Core.Services.Interfaces.Notifications;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using System.Collections.Generic;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Entities.Contacts;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.EntityFrameworkCore;
using LinqKit;
using Torsavex.CES.API.Core.Data.Procedures;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Services;

namespace Torsavex.CES.API.Core.Services.Organizations
{
    public partial class OrganizationService : IOrganizationService
    {
        /// <summary>
        /// Copies the given version into a new Draft row and returns it, or returns null when that
        /// id and version do not exist. With newObj the copy becomes version 1 under a new id and code,
        /// and no parent, child, location, service, document or point-of-care links are carried
        /// over. Otherwise it becomes the next version of the same id.
        /// </summary>
        private async Task<Data.Entities.Organizations.Organization> CreateDraftFrom(IdVersion organization, int UserId, bool newObj = false)
        {
            // Every collection the method later copies or re-points is loaded here with the source
            // row, so the loops below have the source's child rows to work on.
            var oldOrganization = await this.organizationRepository
                .Select()
                .Include(x => x.OrganizationsOrganizationFkOrganizationParents)
                .Include(x => x.OrganizationsOrganizationFkOrganizations)
                .Include(x => x.PointsOfCareOrganizations)
                .Include(x => x.ServicesOrganizations)
                .Include(x => x.DocumentsOrganizations)
                .Include(x => x.LocationsOrganizations)
                .Include(x => x.FkOrganizationParent)
                .Include(x => x.Contacts)
                .Include(x => x.OrganizationTexts)
                .Include(x => x.OrganizationRelateds)
                .Include(x => x.OrganizationExternalSystems)
                .Include(x => x.FkAddress)
                .FirstOrDefaultAsync(o => o.PkOrganizationId == organization.Id && o.PkOrganizationVersion == organization.Version);
            
            // The id and the version must both match, and there is no fallback to the latest
            // version of the id.
            if (oldOrganization == null)
            {
                return null;
            }

            var newOrganization = await organizationRepository.CloneAsync(oldOrganization);
            if (newObj)
            {
                // The new id comes from the database sequence named "organization_sequence", and a
                // fresh code is generated so the copy does not share the source's code.
                newOrganization.PkOrganizationId = await fnSequenceRepository.GetNextValueAsync("organization_sequence");
                newOrganization.PkOrganizationVersion = 1;
                newOrganization.Code = await GenerateNewCode();
            }
            else
            {
                // The version is the highest existing version of this id plus one, not the source
                // version plus one. For example, drafting from version 2 when versions 1 to 5
                // exist gives version 6, so a draft taken from an old version still lands after
                // the newest one.
                newOrganization.PkOrganizationVersion =
                    (await this.organizationRepository.Select()
                        .Where(x => x.PkOrganizationId == organization.Id)
                        .MaxAsync(x => x.PkOrganizationVersion)) + 1;
            }

            // These resets make the copy an unapproved Draft created by UserId that is not in
            // history. DateTime.Now is the server's local time.
            newOrganization.Created = DateTime.Now;
            newOrganization.FkCreatedBy = UserId;
            newOrganization.Updated = null;
            newOrganization.FkUpdatedBy = null;
            newOrganization.ApprovedDate = null;
            newOrganization.FkApprovedBy = null;
            newOrganization.ApprovedVersion = null;
            newOrganization.InHistory = false;
            newOrganization.FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft;
            // The new version gets its own copy of the address, inserted with it and no longer
            // listing the source.
            if (oldOrganization.FkAddress != null)
            {
                oldOrganization.FkAddress.PkAddressId = 0;
                oldOrganization.FkAddress.Organizations.Clear();
                newOrganization.FkAddress = oldOrganization.FkAddress;
            }
            // The new row is added before its child collections are attached, and the UpdateAsync
            // call at the end persists the contacts, texts and links added below.
            await this.organizationRepository.AddAsync(newOrganization, true);
            foreach (var contact in oldOrganization.Contacts)
            {
                // Zeroing the key lets the database assign a new identity, so the row is inserted
                // for the new version instead of re-pointing the source row. Texts and related
                // organizations are handled the same way.
                contact.PkContactId = 0;
                contact.FkOrganizationVersion = newOrganization.PkOrganizationVersion;
                newOrganization.Contacts.Add(contact);
            }
            foreach (var orgText in oldOrganization.OrganizationTexts)
            {
                orgText.PkOrganizationTextId = 0;
                orgText.FkOrganizationVersion = newOrganization.PkOrganizationVersion;
                newOrganization.OrganizationTexts.Add(orgText);
            }
            foreach (var orgRelated in oldOrganization.OrganizationRelateds)
            {
                orgRelated.PkOrganizationRelatedId = 0;
                orgRelated.FkOrganizationVersion = newOrganization.PkOrganizationVersion;
                newOrganization.OrganizationRelateds.Add(orgRelated);
            }
            // Unlike the three loops above, no key is zeroed here, and only the version foreign
            // key is set.
            foreach (var orgExternal in oldOrganization.OrganizationExternalSystems)
            {
                orgExternal.FkOrganizationVersion = newOrganization.PkOrganizationVersion;
                newOrganization.OrganizationExternalSystems.Add(orgExternal);
            }
            // For a new version of the same id, each link row is stamped with the new version and
            // a fresh created date, and its approval and obsolete dates are cleared, so the links
            // start unapproved along with the draft.
            if (!newObj)
            {
                // These are the links in which this organization is the parent, so the
                // parent-version column is set. The next loop handles links in which it is the
                // child and sets FkOrganizationVersion.
                foreach (var orgOrg in oldOrganization.OrganizationsOrganizationFkOrganizationParents)
                {
                    orgOrg.FkOrganizationParentVersion = newOrganization.PkOrganizationVersion;
                    orgOrg.CreatedDate = DateTime.Now;
                    orgOrg.ApprovedDate = null;
                    orgOrg.ObsoletedDate = null;
                newOrganization.OrganizationsOrganizationFkOrganizationParents.Add(orgOrg);
                }
                foreach (var orgOrg in oldOrganization.OrganizationsOrganizationFkOrganizations)
                {
                    orgOrg.FkOrganizationVersion = newOrganization.PkOrganizationVersion;
                    orgOrg.CreatedDate = DateTime.Now;
                    orgOrg.ApprovedDate = null;
                    orgOrg.ObsoletedDate = null;
                    newOrganization.OrganizationsOrganizationFkOrganizations.Add(orgOrg);
                }
                // For points of care, services, locations and documents, this organization is
                // always on the parent side of the link, so each of them sets
                // FkOrganizationParentVersion.
                foreach (var orgPointsOfCare in oldOrganization.PointsOfCareOrganizations)
                {
                    orgPointsOfCare.FkOrganizationParentVersion = newOrganization.PkOrganizationVersion;
                    orgPointsOfCare.CreatedDate = DateTime.Now;
                    orgPointsOfCare.ApprovedDate = null;
                    orgPointsOfCare.ObsoletedDate = null;
                    newOrganization.PointsOfCareOrganizations.Add(orgPointsOfCare);
                }
                foreach (var orgServices in oldOrganization.ServicesOrganizations)
                {
                    orgServices.FkOrganizationParentVersion = newOrganization.PkOrganizationVersion;
                    orgServices.CreatedDate = DateTime.Now;
                    orgServices.ApprovedDate = null;
                    orgServices.ObsoletedDate = null;
                    newOrganization.ServicesOrganizations.Add(orgServices);
                }
                foreach (var orgLocation in oldOrganization.LocationsOrganizations)
                {
                    orgLocation.FkOrganizationParentVersion = newOrganization.PkOrganizationVersion;
                    orgLocation.CreatedDate = DateTime.Now;
                    orgLocation.ApprovedDate = null;
                    orgLocation.ObsoletedDate = null;
                    newOrganization.LocationsOrganizations.Add(orgLocation);
                }
                foreach (var orgDocument in oldOrganization.DocumentsOrganizations)
                {
                    orgDocument.FkOrganizationParentVersion = newOrganization.PkOrganizationVersion;
                    orgDocument.CreatedDate = DateTime.Now;
                    orgDocument.ApprovedDate = null;
                    orgDocument.ObsoletedDate = null;
                    newOrganization.DocumentsOrganizations.Add(orgDocument);
                }
            }
            // Saves the child rows and link changes made after the insert above.
            await this.organizationRepository.UpdateAsync(newOrganization);
            return newOrganization;
        }
        
        /// <summary>
        /// Identifies if any change between both versions requires super Administration
        /// </summary>
        /// <param name="newOrganization">New version of the Organization</param>
        /// <param name="oldOrganization">Previous version of the Organization</param>
        private static bool NeedSuperPermission(Data.Entities.Organizations.Organization newOrganization,
            Data.Entities.Organizations.Organization oldOrganization)
        {
            // A null old organization means there is nothing to compare against, so permission is
            // always required. The parent is compared by id and by version through
            // null-conditionals, so adding or removing a parent counts as a change, while two
            // missing parents compare as equal.
            if (oldOrganization == null ||
                oldOrganization.FkOrganizationParent?.PkOrganizationId != newOrganization.FkOrganizationParent?.PkOrganizationId
                || oldOrganization.FkOrganizationParent?.PkOrganizationVersion !=
                newOrganization.FkOrganizationParent?.PkOrganizationVersion ||
                oldOrganization.OrganizationActive != newOrganization.OrganizationActive)
            {
                return true;
            }

            // For each language in the enum, the first text whose Language string matches is
            // compared on Abreviation and Name only. A text missing on one side compares null with
            // a value and counts as a change: for example, old has Name "X" for a language and new
            // has no text for it, which returns true.
            foreach (LanguagesEnum language in Enum.GetValues(typeof(LanguagesEnum)))
            {
                if (oldOrganization.OrganizationTexts
                        .FirstOrDefault(t => t.Language == language.ToString())?.Abreviation !=
                    newOrganization.OrganizationTexts.FirstOrDefault(t => t.Language == language.ToString())
                        ?.Abreviation
                    ||
                    oldOrganization.OrganizationTexts
                        .FirstOrDefault(t => t.Language == language.ToString())?.Name !=
                    newOrganization.OrganizationTexts.FirstOrDefault(t => t.Language == language.ToString())
                        ?.Name)
                {
                    return true;
                }
            }

            // Reached only when the parent, the active flag and every language's name and
            // abbreviation are equal.
            return false;
        }
        
        /// <summary>
        /// Builds the hierarchical tree of the Organization and its children
        /// </summary>
        /// <param name="organization">Identifier of the Organization</param>
        /// <param name="MaxLevelDeep">Max Level to be searched</param>
        /// <param name="LevelDeep">Deep Level</param>
        private async Task<IEnumerable<TreeViewIdResultModel>> GetFullHierarchicalTreeAsync(IdVersion organization,
            int? MaxLevelDeep, int LevelDeep)
        {
            // The result holds either zero or one node, and it is empty when no approved
            // organization matches.
            var returnList = new List<TreeViewIdResultModel>();
            // When organization is null, this matches approved root organizations. FirstOrDefault
            // then keeps just one of them, and since there is no OrderBy the query does not fix
            // which match is taken, which also applies when the version is null.
            var org = await this.organizationRepository.Select()
                .Include(x => x.OrganizationsOrganizationFkOrganizationParents)
                .Where(ParentOrChild(organization))
                .FirstOrDefaultAsync();
            if (org != null)
            {
                var aux = new TreeViewIdResultModel() { Id = org.PkOrganizationId };
                // A null or negative maximum means unlimited depth, 0 means no children, and a
                // positive n expands while LevelDeep < n. For example, with a maximum of 2
                // starting at 0, the root expands (0<2), its children at level 1 expand (1<2), and
                // the grandchildren at level 2 are returned as leaves.
                if (MaxLevelDeep == null || MaxLevelDeep < 0 || (MaxLevelDeep > 0 && LevelDeep < MaxLevelDeep))
                {
                    // The depth is raised once before the loop, so every sibling is queried at the
                    // same depth.
                    LevelDeep++;
                    foreach (var pkOrganizationsOrganizations in org.OrganizationsOrganizationFkOrganizationParents)
                    {
                        // Each link supplies the child's exact id and version, and the recursive
                        // call keeps the child only if that version is Approved. Otherwise it
                        // returns an empty list, so the child and its whole subtree are left out.
                        aux.Children.AddRange(await this.GetFullHierarchicalTreeAsync(
                            new IdVersion(pkOrganizationsOrganizations.FkOrganizationId,
                                pkOrganizationsOrganizations.FkOrganizationVersion), MaxLevelDeep, LevelDeep));
                    }
                }

                returnList.Add(aux);
            }

            return returnList;
        }

        
        /// <summary>
        /// Create a linq where that filters by parent or children
        /// </summary>
        /// <param name="organization">Identifier of the Organization</param>
        private static ExpressionStarter<Data.Entities.Organizations.Organization> ParentOrChild(
            IdVersion organization)
        {
            // PredicateBuilder.New starts an empty predicate, and each branch ORs in exactly one
            // condition, so the result is that condition alone.
            var predicate = PredicateBuilder.New<Data.Entities.Organizations.Organization>();
            if (organization == null)
            {
                // With no organization given, this matches approved rows with no parent, which are
                // the roots of the tree.
                predicate = predicate.Or(o =>
                    o.FkOrganizationParentId == null && o.FkOrganizationParentVersion == null && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved
                );
            }
            else if (organization.Version != null)
            {
                // With a version given, this matches only that exact approved version.
                predicate = predicate.Or(o =>
                    o.PkOrganizationId == organization.Id && o.PkOrganizationVersion == organization.Version && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved);
            }
            else
            {
                // With no version given, any approved version of the id matches.
                predicate = predicate.Or(o =>
                    o.PkOrganizationId == organization.Id && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved);
            }

            // The ExpressionStarter converts to an expression tree, so Entity Framework can
            // translate the Where into the database query.
            return predicate;
        }
    }
}
