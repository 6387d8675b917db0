/*
 * Turns flat stored-procedure rows into nested organization trees and moves or reorders
 * organizations, points of care and services within that hierarchy. GetAsync checks the caller's
 * cached profiles and picks the date or today query. It then folds each row into organization
 * nodes, attaching "Services" and "Points of Care" header nodes with their entries beneath them,
 * and RecheckNode trims the result to the requested depth. UpdateAsync and UpdateOrderAsync write
 * parent links and sibling order through the repositories. GetTreeAsync, FindId, GetChildrenIds
 * and RemoveBranchInHierarchicalTree work on a lighter id-only tree. FindNode and FindId are
 * shared depth-first searches that return the first match.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using LinqKit;

using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;

using MD=Torsavex.CES.API.Core.Domain.Models.TreeView;
using Torsavex.CES.API.Core.Domain.Attributes;


using Torsavex.CES.API.Core.Data;
using Torsavex.CES.API.Core.Data.Interfaces;
using Torsavex.CES.API.Core.Data.Enums;
using Torsavex.CES.API.Core.Data.Procedures;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Data.Entities.Services;

using Torsavex.CES.API.ElasticSearch;

using Torsavex.CES.API.Core.Services.Interfaces.TreeView;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Services.Interfaces.Services;
using Microsoft.AspNetCore.SignalR;
using Torsavex.CES.API.Core.Domain.Models.Organizations;

namespace Torsavex.CES.API.Core.Services.TreeView
{
    /// <summary>
    /// Every dependency arrives through the constructor and is kept read-only, and the service
    /// keeps no other state between calls.
    /// </summary>
    public class TreeViewService : ITreeViewService
    {
        /// <summary>
        /// Repository backed by the tree-view stored procedures; GetAsync uses it for both the
        /// dated and the current query.
        /// </summary>
        private readonly ISpTreeViewRepository treeViewRepository;
        /// <summary>
        /// Repository backed by the hierarchical stored procedure; only GetTreeAsync reads from it.
        /// </summary>
        private readonly ISpHierarchicalRepository spHierarchicalRepository;
        private readonly IOrganizationRepository organizationRepository;
        private readonly IOrganizationService organizationService;
        private readonly IPointOfCareRepository pointOfCareRepository;
        private readonly IPointOfCareService pointOfCareService;
        private readonly IServiceRepository serviceRepository;
        private readonly IServiceService serviceService;
        /// <summary>
        /// Used only when a service is moved under a point of care: it creates an association
        /// instead of changing the service's organization parent.
        /// </summary>
        private readonly IServiceAssociationService serviceAssociationService;

        public TreeViewService(
            IOrganizationRepository organizationRepository,
            IOrganizationService organizationService,
            IPointOfCareRepository pointOfCareRepository,
            IPointOfCareService pointOfCareService,
            IServiceRepository serviceRepository,
            IServiceService serviceService,
            IServiceAssociationService serviceAssociationService,
            ISpTreeViewRepository treeViewRepository,
            ISpHierarchicalRepository spHierarchicalRepository)
        {
            this.organizationRepository = organizationRepository;
            this.organizationService = organizationService;
            this.pointOfCareRepository = pointOfCareRepository;
            this.pointOfCareService = pointOfCareService;
            this.serviceRepository = serviceRepository;
            this.serviceService = serviceService;
            this.serviceAssociationService = serviceAssociationService;

            //Store Procedures
            this.treeViewRepository = treeViewRepository;
            this.spHierarchicalRepository = spHierarchicalRepository;
        }

        /// <summary>
        /// Gets the tree view
        /// </summary>
        /// <param name="model">Arguments for the request</param>
        /// <returns>Model representing the tree view</returns>
        public async Task<GenericApiResponse> GetAsync(MD.TreeViewNodeGetModel model)
        {
            //Get user profiles based on user id and username
            var (responseCode, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");

            // Any non-default code from the profile lookup ends the request before the query runs,
            // so the profiles list below is only used after a successful lookup.
            if (responseCode != default)
                return new GenericApiResponse(ErrorCodes.NotAuthorizedToAccessBecauseOfHisOrganizationProfile);

            if (model.UserIdentity.Id == 2) // ANONYMOUS_USER
            {
                // Anonymous callers are limited to approved records and always get the current
                // tree, because a null FilterDate skips the dated query below.
                model.OnlyPublish = true;
                model.FilterDate = null;
            }

            // Approved rows are always requested; Draft, Refused and PendingApproval are added
            // only when OnlyPublish is explicitly false, so null behaves like true.
            List<int> typesToShow = new List<int>() { (int)RecordStateTypeEnum.Approved };
            if (model.OnlyPublish != null)
                if (!(bool)model.OnlyPublish)
                    typesToShow.AddRange(new List<int>() {
                    (int)RecordStateTypeEnum.Draft,
                    (int)RecordStateTypeEnum.Refused,
                    (int)RecordStateTypeEnum.PendingApproval
                });

            // The repository depth is one more than the requested depth, e.g. LevelDeep 2 gives 3
            // and null gives 10000, so RecheckNode can still count the children of the deepest
            // returned level.
            var maxLevelDeep = (model.LevelDeep ?? 9999) + 1;

            List<SpTreeView> spTree;
            // Only a date strictly before today uses the dated query, and it receives no state
            // filter; today, a future date or no date uses the current query filtered by
            // typesToShow.
            if (model.FilterDate is not null && model.FilterDate.Value.Date < DateTime.Now.Date)
                spTree = await treeViewRepository.GetDateTreeViewAsync(model.Id, model.Version, maxLevelDeep, model.UserIdentity.Language, model.FilterDate.Value.Date);
            else
                spTree = await treeViewRepository.GetTodayTreeViewAsync(model.Id, model.Version, maxLevelDeep, model.UserIdentity.Language, typesToShow);

            var result = new List<MD.TreeViewNodeResultModel>();

            // An organization may arrive on several rows, each carrying a different service or
            // point of care, so every step below first looks for an existing node before creating
            // one.
            foreach (var item in spTree)
            {
                // Non-approved rows are kept only when some profile's TreeOrganizations passes
                // ContainsExt for this organization and its parent id (0 when there is no parent);
                // approved rows are always kept.
                if(item.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved &&  !profiles.Any(p => p.TreeOrganizations.ContainsExt(item.PkOrganizationId, item.FkOrganizationParentId ?? 0)))
                {
                    continue;
                }

                // The parent is searched for across the whole tree built so far with type code 2.
                // A row whose parent has not been added yet, or was filtered out, therefore gets a
                // null parent and is added as a root.
                MD.TreeViewNodeResultModel parent = FindNode(result, item.FkOrganizationParentId, item.FkOrganizationParentVersion, 2);
                // The organization is looked up only among the parent's children, or among the
                // roots when there is no parent, so repeated rows reuse the same node.
                var node = FindNode(parent?.Children ?? result, item.PkOrganizationId, item.PkOrganizationVersion, 2);

                if (node == null)
                {
                    node = new MD.TreeViewNodeResultModel()
                    {
                        TypeId = (int)Data.Enums.TreeViewNodeTypeEnum.Organization,
                        Id = item.PkOrganizationId,
                        Version = item.PkOrganizationVersion,
                        Name = item.Name,
                        Level = item.Level,
                        RecordStateId = item.FkRecordStateTypeId,
                        Parent = item.FkOrganizationParentId.HasValue ? new IdVersion(item.FkOrganizationParentId, item.FkOrganizationParentVersion) : null,
                        ParentTypeId = item.FkOrganizationParentId.HasValue ? (int)TreeViewNodeTypeEnum.Organization : null,
                        CanHavePointsOfCare = item.CanHavePointsOfCare,
                        CanHaveServices = item.CanHaveServices,
                        Active = item.OrganizationActive,
                        Children = new List<MD.TreeViewNodeResultModel>(),
                        TreeOrder = item.TreeOrder
                    };
                }

                if (parent != null)
                {
                    if (!parent.Children.Contains(node))
                    {
                        parent.Children.Add(node);
                        // The children list is rebuilt sorted by TreeOrder after each insert, so
                        // siblings stay in tree order whatever order the rows arrive in.
                        parent.Children = parent.Children.OrderBy(c => c.TreeOrder).ToList();
                    }
                }
                else
                {
                    result.Add(node);
                }

                // A null CanHaveServices is treated the same as false.
                if (item.CanHaveServices is not null && (bool)item.CanHaveServices)
                {
                    // The header text comes from the Text attribute on ChildNames.Services and is
                    // chosen by the caller's language. The header is later found again by that
                    // name.
                    var serviceName = TreeViewService.ChildNames.Services.GetAttribute<TextAttribute>().GetText(model.UserIdentity.Language);

                    // Header nodes are searched for with id and version 0, type code 7 and the
                    // header name. A match has NewRecord cleared by FindNode, so an existing
                    // header is not added twice.
                    var serviceNode = FindNode(node.Children, 0, 0, 7, serviceName);
                    if (serviceNode == null)
                    {
                        serviceNode = new MD.TreeViewNodeResultModel
                        {
                            Name = serviceName,
                            TypeId = (int)Data.Enums.TreeViewNodeTypeEnum.GroupHeader,
                            Children = new List<MD.TreeViewNodeResultModel>(),
                            Level = item.Level,
                            NewRecord = true,
                            Parent = new IdVersion(item.PkOrganizationId, item.PkOrganizationVersion),
                            ParentTypeId = (int)TreeViewNodeTypeEnum.Organization
                        };
                    }

                    var serviceNodeMd = serviceNode;
                    // Only a header created just above still has NewRecord set, so this adds it to
                    // the organization exactly once.
                    if (serviceNodeMd.NewRecord)
                    {
                        node.Children.Add(serviceNodeMd);
                    }

                    // A service is added once per id and version. When ServiceId is present,
                    // ServiceVersion and ServiceFkRecordStateTypeId are expected to have values,
                    // because both are read with .Value.
                    if (item.ServiceId != null && !serviceNodeMd.Children.Any(s => s.Id == item.ServiceId.Value && s.Version == item.ServiceVersion.Value))
                    {
                        serviceNodeMd.Children.Add(new MD.TreeViewNodeResultModel
                        {
                            TypeId = (int)Data.Enums.TreeViewNodeTypeEnum.Service,
                            Id = item.ServiceId.Value,
                            Version = item.ServiceVersion.Value,
                            Name = item.ServiceName,
                            Level = item.Level,
                            RecordStateId = item.ServiceFkRecordStateTypeId.Value,
                            Parent = new IdVersion(item.PkOrganizationId, item.PkOrganizationVersion),
                            ParentTypeId = (int)TreeViewNodeTypeEnum.Organization,
                            Active = item.ServiceActive,
                        });
                    }
                }

                // A null CanHavePointsOfCare is treated the same as false. The header is handled
                // the same way as the services header above.
                if (item.CanHavePointsOfCare is not null && (bool)item.CanHavePointsOfCare)
                {
                    var pocName = ChildNames.PointsofCare.GetAttribute<TextAttribute>().GetText(model.UserIdentity.Language);

                    var pocNode = FindNode(node.Children, 0, 0, 7, pocName);
                    if (pocNode == null)
                    {                       
                        pocNode = new MD.TreeViewNodeResultModel
                        {
                            Name = pocName,
                            TypeId = (int)Data.Enums.TreeViewNodeTypeEnum.GroupHeader,
                            Children = new List<MD.TreeViewNodeResultModel>(),
                            Level = item.Level,
                            NewRecord = true,
                            Parent = new IdVersion(item.PkOrganizationId, item.PkOrganizationVersion),
                            ParentTypeId = (int)TreeViewNodeTypeEnum.Organization
                        };
                    }

                    var pocNodeMd = pocNode;
                    if (pocNodeMd.NewRecord)
                    {
                        node.Children.Add(pocNodeMd);
                    }

                    if (item.PocId != null)
                    {
                        // The point of care is searched for only inside this organization's
                        // header, so the same point of care under two organizations produces two
                        // separate nodes.
                        var subPocNode = FindNode(pocNodeMd.Children, item.PocId, item.PocVersion, (int)TreeViewNodeTypeEnum.PointOfCare);

                        if (subPocNode == null)
                        {
                            subPocNode = new MD.TreeViewNodeResultModel
                            {
                                TypeId = (int)TreeViewNodeTypeEnum.PointOfCare,
                                Id = item.PocId.Value,
                                Version = item.PocVersion.Value,
                                Name = item.PocName,
                                Level = item.Level,
                                RecordStateId = item.PocFkRecordStateTypeId.Value,
                                Active = item.PocActive,
                                Children = new List<MD.TreeViewNodeResultModel>(),
                                NewRecord = true,
                                Parent = new IdVersion(item.PkOrganizationId, item.PkOrganizationVersion),
                                ParentTypeId = (int)TreeViewNodeTypeEnum.Organization
                            };
                        }

                        var subPocNodeMd = subPocNode;
                        // A point of care found by FindNode has NewRecord cleared, so it is
                        // attached to the header only when it was created just above.
                        if (subPocNodeMd.NewRecord)
                        {
                            pocNodeMd.Children.Add(subPocNodeMd);
                        }

                        // Services of a point of care take the point of care node as their parent,
                        // unlike organization services, and are also deduplicated by id and
                        // version.
                        if (item.PocServiceId != null && !subPocNodeMd.Children.Any(s => s.Id == item.PocServiceId.Value && s.Version == item.PocServiceVersion.Value))
                        {
                            subPocNodeMd.Children.Add(new MD.TreeViewNodeResultModel
                            {
                                TypeId = (int)Data.Enums.TreeViewNodeTypeEnum.Service,
                                Id = item.PocServiceId.Value,
                                Version = item.PocServiceVersion.Value,
                                Name = item.PocServiceName,
                                Level = item.Level,
                                RecordStateId = item.PocServiceFkRecordStateTypeId.Value,
                                Active = item.PocServiceActive,
                                External = item.PocServiceExternal,
                                Parent = new IdVersion(subPocNodeMd.Id, subPocNodeMd.Version),
                                ParentTypeId = (int)TreeViewNodeTypeEnum.PointOfCare,
                            });
                        }
                    }
                }
            }

            //Check Node
            return new GenericApiResponse()
            {
                Data = RecheckNode(result.FirstOrDefault(), model.LevelDeep)
            };
        }

        /// <summary>
        /// Applies the requested depth to the finished tree. A node whose Level is at or past
        /// maxLevel keeps only a count of its children whose TypeId is not 7 and loses the children
        /// themselves. Other nodes are walked recursively. When GetAsync passes a null LevelDeep,
        /// the comparison with null is false, so nothing is trimmed.
        /// </summary>
        private static MD.TreeViewNodeResultModel RecheckNode(MD.TreeViewNodeResultModel node, int? maxLevel = 9999)
        {
            if (node is null)
            {
                return null;
            }

            // With maxLevel 2, a level-2 organization holding one child organization and a
            // services header gets ChildrenCount 1 and an empty Children list.
            if (node.Level >= maxLevel)
            {
                node.ChildrenCount = node.Children
                    ?.Count(c => c.TypeId != 7);
                node.Children?.Clear();
            }
            else if (node.Children != null)
            {
                for (int i = 0; i < node.Children.Count; i++)
                {
                    // Each child is written back in place. RecheckNode returns the same instance
                    // for non-null nodes, so this only changes anything when a child is null.
                    node.Children[i] = RecheckNode(node.Children[i], maxLevel);
                }
            }
            return node;
        }

        /// <summary>
        /// Depth-first search that returns the first node matching id, version and type, and also
        /// the name when one is given. Matching sets NewRecord to false, which is how callers tell
        /// a found node from one they have just created.
        /// </summary>
        private static MD.TreeViewNodeResultModel FindNode(List<MD.TreeViewNodeResultModel> nodes, int? Id, int? Version, int TypeId, string Name = null)
        {
            if(nodes == null)
            {
                return null;
            }

            foreach (var node in nodes)
            {
                // A null entry ends the whole search with null, even when a later sibling would
                // have matched.
                if(node == null)
                {
                    return null;
                }

                // The name is compared only when one is supplied, so organization and point of
                // care lookups match on id, version and type alone.
                if (node.Id == Id && node.Version == Version && node.TypeId == TypeId && (string.IsNullOrEmpty(Name) || (node.Name == Name)))
                {
                    node.NewRecord = false;
                    return node;
                }

                // Descends into every child before moving to the next sibling, so a match deeper
                // in an earlier branch wins over a later sibling.
                var child = FindNode(node.Children, Id, Version, TypeId, Name);
                if (child != null)
                    return child;
            }
            return null;
        }

        /// <summary>
        /// Updates a node in the tree
        /// </summary>
        /// <param name="model">Node to update</param>
        /// <returns>Generic Api Response</returns>
        public async Task<GenericApiResponse> UpdateAsync(MD.TreeViewNodeUpdateModel model)
        {
            /* Valid types for move operation
               ------------------------
               Organizational Unit <- Organizational Unit 
               Organizational Unit <- Point of Care
               Point of Care <- Organizational Unit
               Service <- Organizational Unit
               Service <- Point of Care */

            if (!((model.SourceTypeId == (int)TreeViewNodeTypeEnum.Organization || model.SourceTypeId == (int)TreeViewNodeTypeEnum.PointOfCare || model.SourceTypeId == (int)TreeViewNodeTypeEnum.Service)))
                return new GenericApiResponse(ErrorCodes.TreeViewNoValidAction);

            // Organizations and points of care can be placed only under an organization.
            if ((model.SourceTypeId == (int)TreeViewNodeTypeEnum.Organization || model.SourceTypeId == (int)Data.Enums.TreeViewNodeTypeEnum.PointOfCare)
                   && model.TargetTypeId != (int)TreeViewNodeTypeEnum.Organization)
                return new GenericApiResponse(ErrorCodes.TreeViewNoValidAction);

            // Services can be placed under an organization or under a point of care.
            if (model.SourceTypeId == (int)Data.Enums.TreeViewNodeTypeEnum.Service
                && model.TargetTypeId != (int)TreeViewNodeTypeEnum.Organization
                && model.TargetTypeId != (int)TreeViewNodeTypeEnum.PointOfCare)
                return new GenericApiResponse(ErrorCodes.TreeViewNoValidAction);

            if (model.SourceTypeId == (int)Data.Enums.TreeViewNodeTypeEnum.Organization)
            {
                var org = await organizationRepository
                    .Get()
                    .FirstOrDefaultAsync(o =>
                            o.PkOrganizationId == model.Source.Id
                            && o.PkOrganizationVersion == model.Source.Version);

                if (org == null)
                    return new GenericApiResponse(ErrorCodes.OrganizationNotFound);

                // Only Refused, Draft and Approved organizations can be moved; any other state is
                // rejected before anything is written.
                if (org.FkRecordStateTypeId != (int)RecordStateTypeEnum.Refused
                    && org.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft
                    && org.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
                    return new GenericApiResponse(ErrorCodes.OrganizationIsNotOnAProperState);

                // An approved organization is not re-parented directly.
                // organizationService.UpdateAsync returns another id and version, and that record
                // is reloaded and moved instead.
                if (org.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                {
                    var updateMessage = await organizationService.UpdateAsync(new Domain.Models.Organizations.OrganizationUpdateModel
                    {
                        OrganizationId = org.PkOrganizationId,
                        OrganizationVersion = org.PkOrganizationVersion,
                        UserIdentity = model.UserIdentity
                    });

                    // A failed update response is passed back unchanged, and nothing has been
                    // re-parented at this point.
                    if (updateMessage.Code != ErrorCodes.Success)
                        return updateMessage;

                    IdVersion newOrganization = new IdVersion(updateMessage.Data.OrganizationId, updateMessage.Data.OrganizationVersion);

                    org = await organizationRepository
                        .Get()
                        .FirstOrDefaultAsync(o =>
                            o.PkOrganizationId == newOrganization.Id
                            && o.PkOrganizationVersion == newOrganization.Version);

                    if (org == null)
                        return new GenericApiResponse(ErrorCodes.OrganizationNotFound);
                }
                else if (org.FkRecordStateTypeId == (int)RecordStateTypeEnum.Refused)
                {
                    // A refused organization goes back to Draft; this is saved together with the
                    // new parent by the UpdateAsync call below.
                    org.FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft;
                }

                // Target is copied without checking that it exists; the type checks above only
                // ensure the target type is an organization.
                org.FkOrganizationParentId = model.Target.Id;
                org.FkOrganizationParentVersion = model.Target.Version;
                org.Updated = DateTime.Now;
                org.FkUpdatedBy = model.UserIdentity.Id;

                await organizationRepository.UpdateAsync(org);
            }
            else if (model.SourceTypeId == (int)Data.Enums.TreeViewNodeTypeEnum.PointOfCare)
            {
                var poc = await pointOfCareRepository
                    .Get()
                    .FirstOrDefaultAsync(o =>
                            o.PkPointOfCareId == model.Source.Id
                            && o.PkPointOfCareVersion == model.Source.Version);

                if (poc == null)
                    return new GenericApiResponse(ErrorCodes.PointOfCareNotFound);

                // Same state rules as for organizations: Refused, Draft and Approved are accepted
                // and anything else is rejected.
                if (poc.FkRecordStateTypeId != (int)RecordStateTypeEnum.Refused
                    && poc.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft
                    && poc.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
                    return new GenericApiResponse(ErrorCodes.PointOfCareNotOnAProperState);

                // An approved point of care is replaced by the id and version returned from
                // pointOfCareService.UpdateAsync, and that record is reloaded and moved.
                if (poc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                {
                    var updateMessage = await pointOfCareService.UpdateAsync(new Domain.Models.PointsOfCare.PointOfCareUpdateModel
                    {
                        PointOfCareId = poc.PkPointOfCareId,
                        PointOfCareVersion = poc.PkPointOfCareVersion,
                        UserIdentity = model.UserIdentity
                    });

                    if (updateMessage.Code != ErrorCodes.Success)
                        return updateMessage;

                    IdVersion newPoc = new IdVersion(updateMessage.Data.PkPointOfCareId, updateMessage.Data.PkPointOfCareVersion);

                    poc = await pointOfCareRepository
                        .Get()
                        .FirstOrDefaultAsync(o =>
                            o.PkPointOfCareId == newPoc.Id
                            && o.PkPointOfCareVersion == newPoc.Version);

                    if (poc == null)
                        return new GenericApiResponse(ErrorCodes.PointOfCareNotFound);
                }
                else if (poc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Refused)
                {
                    poc.FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft;
                }

                poc.FkOrganizationParentId = model.Target.Id;
                poc.FkOrganizationParentVersion = model.Target.Version;
                poc.Updated = DateTime.Now;
                poc.FkUpdatedBy = model.UserIdentity.Id;

                await pointOfCareRepository.UpdateAsync(poc);
            }
            else if (model.SourceTypeId == (int)Data.Enums.TreeViewNodeTypeEnum.Service)
            {
                var service = await serviceRepository
                    .Get()
                    .FirstOrDefaultAsync(o =>
                            o.PkServiceId == model.Source.Id
                            && o.PkServiceVersion == model.Source.Version);

                if (service == null)
                    return new GenericApiResponse(ErrorCodes.ServiceNotFound);

                // Same state rules as for organizations and points of care.
                if (service.FkRecordStateTypeId != (int)RecordStateTypeEnum.Refused
                    && service.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft
                    && service.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
                    return new GenericApiResponse(ErrorCodes.ServiceNotOnAProperState);

                // An approved service is replaced by the id and version returned from
                // serviceService.UpdateAsync before the move.
                if (service.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                {
                    var updateMessage = await serviceService.UpdateAsync(new Domain.Models.Services.ServiceUpdateModel
                    {
                        ServiceId = service.PkServiceId,
                        ServiceVersion = service.PkServiceVersion,
                        UserIdentity = model.UserIdentity
                    });

                    if (updateMessage.Code != ErrorCodes.Success)
                        return updateMessage;

                    IdVersion newService = new IdVersion(updateMessage.Data.ServiceId, updateMessage.Data.ServiceVersion);

                    service = await serviceRepository
                        .Get()
                        .FirstOrDefaultAsync(o =>
                            o.PkServiceId == newService.Id
                            && o.PkServiceVersion == newService.Version);

                    if (service == null)
                        return new GenericApiResponse(ErrorCodes.PointOfCareNotFound);
                }
                else if (service.FkRecordStateTypeId == (int)RecordStateTypeEnum.Refused)
                {
                    service.FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft;
                }

                // Under an organization the service's parent fields change. Under a point of care
                // the parent fields stay as they are and an association is added instead.
                if (model.TargetTypeId == (int)TreeViewNodeTypeEnum.Organization)
                {
                    service.FkOrganizationParentId = model.Target.Id;
                    service.FkOrganizationParentVersion = model.Target.Version;
                }
                else
                {
                    // The association uses the service's current id and version, which is the new
                    // one when the service was approved.
                    var addMessage = await serviceAssociationService.AddAsync(new Domain.Models.Services.ServiceAssociation.ServiceAssociationAddModel
                    {
                        PointOfCareId = model.Target.Id,
                        PointOfCareVersion = model.Target.Version,
                        ServiceId = service.PkServiceId,
                        ServiceVersion = service.PkServiceVersion,
                        UserIdentity = model.UserIdentity
                    });

                    // If the association fails, the method returns before the service is saved, so
                    // a Refused to Draft change is not persisted.
                    if (addMessage.Code != ErrorCodes.Success)
                        return addMessage;
                }

                // The audit fields are saved for both kinds of target.
                service.Updated = DateTime.Now;
                service.FkUpdatedBy = model.UserIdentity.Id;

                await serviceRepository.UpdateAsync(service);
            }

            return GenericApiResponse.Ok;
        }

        /// <summary>
        /// Exposes the injected organization repository to callers of the service.
        /// </summary>
        public IOrganizationRepository GetOrganizationRepository()
        {
            return this.organizationRepository;
        }

        /// <summary>
        /// Puts an organization at position Order among its siblings. Every sibling whose TreeOrder
        /// is at least Order is raised by one and saved, and the source is then given Order. With
        /// siblings A=1, B=2, C=3 and C moved to 2, B becomes 3 and C ends at 2. Orders are only
        /// ever raised, so gaps are never closed.
        /// </summary>
        public async Task<GenericApiResponse> UpdateOrderAsync(MD.TreeViewNodeOrderUpdateModel model)
        {
            // The parent is loaded with all its child organizations, so the loop below sees every
            // sibling, including the source.
            var organization = await organizationRepository
                                .Get()
                                .Include(x => x.FkOrganizationParent)
                                .ThenInclude(x => x.OrganizationsOrganizationFkOrganizationParents)
                                .ThenInclude(x => x.FkOrganization)
                                .FirstOrDefaultAsync(o =>
                                    o.PkOrganizationId == model.Source.Id
                                    && o.PkOrganizationVersion == model.Source.Version);

            // A root organization has no parent and therefore no siblings to reorder; it gets the
            // same not-found response as a missing record.
            if (organization == null || organization.FkOrganizationParent == null)
        {
                return new GenericApiResponse(ErrorCodes.OrganizationNotFound);
        }

            foreach (var item in organization.FkOrganizationParent.OrganizationsOrganizationFkOrganizationParents)
            {
                // A sibling link without its organization aborts with OrganizationNotFound, but
                // siblings already raised earlier in the loop have already been saved.
                if (item.FkOrganization == null)
                {
                    return new GenericApiResponse(ErrorCodes.OrganizationNotFound);
                }

                if (item.FkOrganization.TreeOrder >= model.Order)
                {
                    item.FkOrganization.TreeOrder = item.FkOrganization.TreeOrder + 1;
                    await organizationRepository.UpdateAsync(item.FkOrganization);
                }
                // The source is matched by id and version. If its own order qualified, it was
                // raised just above before being set to Order here.
                if (item.FkOrganization.PkOrganizationId == model.Source.Id
                    && item.FkOrganization.PkOrganizationVersion == model.Source.Version)
                {
                    organization.TreeOrder = model.Order;
                    await organizationRepository.UpdateAsync(organization);
                }
            }
            // The parent's id and version are returned, identifying the branch whose order
            // changed.
            return new GenericApiResponse()
            {
                Data = new
                {
                    Id = organization.FkOrganizationParent.PkOrganizationId,
                    Version = organization.FkOrganizationParent.PkOrganizationVersion,
                }
            };
        }

        /// <summary>
        /// Builds an id-only tree from the hierarchical procedure, starting at the given
        /// organization or with null id and version when none is given. Cancelled rows are skipped,
        /// and only the first root is returned.
        /// </summary>
        public async Task<MD.TreeViewIdResultModel> GetTreeAsync(IdVersion organization)
        {
            List<MD.TreeViewIdResultModel> ids = new List<MD.TreeViewIdResultModel>();
            var tree = await this.spHierarchicalRepository.GetTreeViewAsync(organization?.Id, organization?.Version);
            foreach (var item in tree)
            {
                if (item.FKRecordStateTypeId != (int)RecordStateTypeEnum.Cancelled)
                {
                    // A row whose parent was cancelled or has not appeared yet becomes a root, so
                    // nesting depends on parents coming before their children in the rows.
                    MD.TreeViewIdResultModel parent = FindId(ids, item.FkOrganizationParentId, item.FkOrganizationParentVersion);
                    var node = FindId(parent?.Children ?? ids, item.PkOrganizationId, item.PkOrganizationVersion);

                    if (node == null)
                    {
                        node = new MD.TreeViewIdResultModel()
                        {
                            Id = item.PkOrganizationId,
                            Version = item.PkOrganizationVersion,
                            Children = new List<MD.TreeViewIdResultModel>()
                        };
                    }

                    if (parent != null)
                    {
                        // Contains prevents a node that is found again from being added twice
                        // under the same parent.
                        if (!parent.Children.Contains(node))
                        {
                            parent.Children.Add(node);
                        }
                    }
                    else
                    {
                        ids.Add(node);
                    }
                }
            }
            return ids.FirstOrDefault();
        }

        /// <summary>
        /// Removes the organization with the given id, of any version, from the first level where
        /// it is found. That level is returned filtered, and the levels below it are not searched
        /// further.
        /// </summary>
        public List<MD.TreeViewIdResultModel> RemoveBranchInHierarchicalTree(List<MD.TreeViewIdResultModel> tree, int OrganizationId)
        {
            foreach (var item in tree)
            {
                if (item == null)
                {
                    // A null entry stops the walk and returns this level unchanged.
                    return tree;
                }

                if (item.Id == OrganizationId)
                {
                    return tree.Where(t => t.Id != OrganizationId).ToList();
                }
                // Children are replaced with the result of the recursive call, so a removal deeper
                // down is kept in the returned tree.
                item.Children = RemoveBranchInHierarchicalTree(item.Children, OrganizationId);
            }
            return tree;
        }

        /// <summary>
        /// Depth-first search by id and version that returns the first match. Every node must have
        /// a non-null Children list, which GetTreeAsync always provides.
        /// </summary>
        internal static MD.TreeViewIdResultModel FindId(IEnumerable<MD.TreeViewIdResultModel> tree, int? OrganizationId, int? OrganizationVersion)
        {

            foreach (var node in tree)
            {

                if (node.Id == OrganizationId && node.Version == OrganizationVersion)
                {
                    return node;
                }
                var child = FindId(node.Children, OrganizationId, OrganizationVersion);
                if (child != null)
                    return child;
            }
            return null;
        }

        /// <summary>
        /// Collects the organization's id and its descendants' ids. A null or negative MaxLevelDeep
        /// means no limit, 0 returns only this id, and a positive value descends while LevelDeep is
        /// below it. With MaxLevelDeep 1 and LevelDeep 0, the result is the root plus its direct
        /// children.
        /// </summary>
        public IEnumerable<int> GetChildrenIds(MD.TreeViewIdResultModel organization, int? MaxLevelDeep, int LevelDeep)
        {
            List<int> ids = new List<int>() { organization.Id };

            if (!MaxLevelDeep.HasValue || MaxLevelDeep < 0 || (MaxLevelDeep > 0 && LevelDeep < MaxLevelDeep.Value))
            {
                // The incremented level is passed to every child, so all the children are measured
                // against the same depth.
                LevelDeep++;

                foreach (var item in organization.Children)
                {
                    ids.AddRange(GetChildrenIds(item, MaxLevelDeep, LevelDeep));
                }
            }

            // Distinct keeps each id once, because different versions of an organization share the
            // same id.
            return ids.Distinct();
        }

        /// <summary>
        /// Builds a LinqKit predicate over approved organizations. With no organization it matches
        /// roots with no parent. With a version it matches that exact id and version. Without a
        /// version it matches any approved version of the id.
        /// </summary>
        private static ExpressionStarter<Organization> ParentOrChild(IdVersion organization)
        {
            var predicate = PredicateBuilder.New<Organization>();

            if (organization == null)
            {
                predicate = predicate.Or(o => o.FkOrganizationParentId == null
                    && o.FkOrganizationParentVersion == null
                    && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved);
            }
            else if (organization.Version.HasValue)
            {
                predicate = predicate.Or(o => o.PkOrganizationId == organization.Id
                    && o.PkOrganizationVersion == organization.Version
                    && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved);
            }
            else
            {
                predicate = predicate.Or(o => o.PkOrganizationId == organization.Id
                    && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved);
            }

            return predicate;
        }

        /// <summary>
        /// Header names for the group nodes in GetAsync. Each Text attribute holds one text per
        /// language, and GetText picks between them by the user's language.
        /// </summary>
        private enum ChildNames
        {
            [Text("Serviços", "Services")]
            Services = 0,
            [Text("Pontos de Atendimento", "Points of Care")]
            PointsofCare = 1,
        }
    }
}
