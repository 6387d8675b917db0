/*
 * Builds one combined, sorted query that lists organizations, documents, points of care and
 * services as uniform task rows for a search screen. For each of the four object types, a query is
 * built from a repository on the passed service instance when the type filter allows it, and then
 * narrowed by the search model's parent organization, name and state filters and by a permission
 * predicate. Each query is projected to TaskResultModel and the four are concatenated and ordered.
 * The result is stored on the paging model as an unexecuted query, so nothing is read from the
 * database here.
 */
using Torsavex.CES.API.Core.Data;
using Torsavex.CES.API.Core.Data.Entities;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Users;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Tasks;
using Torsavex.CES.API.Core.Domain.Models.Users;
using Torsavex.CES.API.Core.Services.Interfaces.Tasks;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using ObjectTypes = Torsavex.CES.API.Core.Domain.Enums.ObjectTypeEnum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Services.Tasks
{
    public partial class TaskService : ITaskService
    {
        #region Get all with filters

        /// <summary>
        /// Sets paging.QueryAsync instead of returning rows, and awaits nothing, so the returned
        /// task carries no data. The repositories and statesFilter come from dbi rather than this
        /// instance. model supplies the filters plus UserIdentity, whose Language picks which text
        /// rows give names and whose Id feeds the permission checks together with profiles. sortBy
        /// is handed unchanged to the string-based OrderBy at the end.
        /// </summary>
        public async Task FillTasksModelAsync(TaskService dbi, TaskSearchModel model, IEnumerable<ProfileModel> profiles, string sortBy, PagingModel<TaskResultModel> paging)
        {
            // This placeholder is replaced in both branches below, so its value never reaches the
            // concatenation.
            var taskOrgs = Enumerable.Empty<Organization>().AsQueryable();

            // A null or empty ObjectTypeIds means every type is included. For example, [Document]
            // skips this branch, and the organization part then falls to the else branch.
            if ((model.ObjectTypeIds == null || !model.ObjectTypeIds.Any()) || model.ObjectTypeIds.Contains((int)ObjectTypes.Organization))
            {
                // Only current rows (InHistory false) whose state is in dbi.statesFilter are kept.
                // The includes bring in the texts, the state type texts and the creator and
                // updater used by the projection.
                taskOrgs = dbi.organizationRepository.Select()
                            .Include(o => o.OrganizationTexts)
                                .Include(x => x.FkRecordStateType)
                                    .ThenInclude(x => x.RecordStateTypeTexts)
                            .Include(x => x.FkCreatedByNavigation)
                            .Include(x => x.FkUpdatedByNavigation)
                                .Where(o => !o.InHistory)
                                    .Where(o => dbi.statesFilter.Contains(o.FkRecordStateTypeId));

                if (model.Organization != null)
                {
                    // The parent must match on both id and version, so the same organization id
                    // under a different version does not match.
                    taskOrgs = taskOrgs.Where(d => d.FkOrganizationParentId == model.Organization.Id && d.FkOrganizationParentVersion == model.Organization.Version);
                }

                if (!string.IsNullOrEmpty(model.Name))
                {
                    // Substring match, since both sides are wrapped in %, and only against text
                    // rows in the user's language. A name that exists only in another language
                    // does not match.
                    taskOrgs = taskOrgs.Where(o => o.OrganizationTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, $"%{model.Name}%")));
                }

                if (model.RecordStateTypeIds != null && model.RecordStateTypeIds.Any())
                {
                    // This narrows further on top of statesFilter, so a row must pass both. A
                    // state listed here but absent from statesFilter still yields nothing.
                    taskOrgs = taskOrgs.Where(o => model.RecordStateTypeIds.Contains(o.FkRecordStateTypeId));
                }

                // The permission predicate is applied after all search filters and is built from
                // the user's id and the given profiles.
                taskOrgs = taskOrgs.Where(PermissionsHelper.HasOrganizationPermission(model.UserIdentity.Id, profiles));
            }
            else
            {
                // When organizations are not requested, this keeps only rows with a negative key,
                // so the source stays a repository query like the others.
                taskOrgs = dbi.organizationRepository.Select()
                            .Where(s => s.PkOrganizationId < 0);
            }

            var taskDoc = Enumerable.Empty<Document>().AsQueryable();

            // Same steps as the organization branch, applied to documents with their own texts and
            // permission predicate.
            if ((model.ObjectTypeIds == null || !model.ObjectTypeIds.Any()) || model.ObjectTypeIds.Contains((int)ObjectTypes.Document))
            {
                taskDoc = dbi.documentRepository.Select()
                            .Include(o => o.DocumentTexts)
                                .Include(x => x.FkRecordStateType)
                                    .ThenInclude(x => x.RecordStateTypeTexts)
                            .Include(x => x.FkCreatedByNavigation)
                                .Include(x => x.FkUpdatedByNavigation)
                                    .Where(o => !o.InHistory)
                                        .Where(o => dbi.statesFilter.Contains(o.FkRecordStateTypeId));

                if (model.Organization != null)
                {
                    taskDoc = taskDoc.Where(d => d.FkOrganizationParentId == model.Organization.Id && d.FkOrganizationParentVersion == model.Organization.Version);
                }

                if (!string.IsNullOrEmpty(model.Name))
                {
                    taskDoc = taskDoc.Where(o => o.DocumentTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, $"%{model.Name}%")));
                }

                if (model.RecordStateTypeIds != null && model.RecordStateTypeIds.Any())
                {
                    taskDoc = taskDoc.Where(o => model.RecordStateTypeIds.Contains(o.FkRecordStateTypeId));
                }

                taskDoc = taskDoc.Where(PermissionsHelper.HasDocumentPermission(model.UserIdentity.Id, profiles));
            }
            else
            {
                // Documents excluded by the type filter are reduced to rows with a negative
                // document key.
                taskDoc = dbi.documentRepository.Select()
                            .Where(s => s.PkDocumentId < 0);
            }

            var taskPoC = Enumerable.Empty<Data.Entities.PointsOfCare.PointsOfCare>().AsQueryable();

            // Points of care follow the same pattern: history and state filtering, optional
            // parent, name and state filters, then the point-of-care permission check.
            if ((model.ObjectTypeIds == null || !model.ObjectTypeIds.Any()) || model.ObjectTypeIds.Contains((int)ObjectTypes.PointOfCare))
            {
                taskPoC = dbi.pointOfCareRepository.Select()
                            .Include(o => o.PointOfCareTexts)
                                .Include(x => x.FkRecordStateType)
                                    .ThenInclude(x => x.RecordStateTypeTexts)
                            .Include(x => x.FkCreatedByNavigation)
                            .Include(x => x.FkUpdatedByNavigation)
                                .Where(o => !o.InHistory)
                                    .Where(o => dbi.statesFilter.Contains(o.FkRecordStateTypeId));

                if (model.Organization != null)
                {
                    taskPoC = taskPoC.Where(d => d.FkOrganizationParentId == model.Organization.Id && d.FkOrganizationParentVersion == model.Organization.Version);
                }

                if (!string.IsNullOrEmpty(model.Name))
                {
                    taskPoC = taskPoC.Where(o => o.PointOfCareTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, $"%{model.Name}%")));
                }

                if (model.RecordStateTypeIds != null && model.RecordStateTypeIds.Any())
                {
                    taskPoC = taskPoC.Where(o => model.RecordStateTypeIds.Contains(o.FkRecordStateTypeId));
                }

                taskPoC = taskPoC.Where(PermissionsHelper.HasPointOfCarePermission(model.UserIdentity.Id, profiles));
            }
            else
            {
                // Excluded points of care are reduced to rows with a negative key.
                taskPoC = dbi.pointOfCareRepository.Select()
                            .Where(s => s.PkPointOfCareId < 0);
            }

            var taskService = Enumerable.Empty<Data.Entities.Services.Service>().AsQueryable();

            // Services get the same filter chain; as in every branch, the name filter searches
            // only the user's language.
            if ((model.ObjectTypeIds == null || !model.ObjectTypeIds.Any()) || model.ObjectTypeIds.Contains((int)ObjectTypes.Service))
            {
                taskService = dbi.serviceRepository.Select()
                            .Include(o => o.ServiceTexts)
                                .Include(x => x.FkRecordStateType)
                                    .ThenInclude(x => x.RecordStateTypeTexts)
                            .Include(x => x.FkCreatedByNavigation)
                            .Include(x => x.FkUpdatedByNavigation)
                                .Where(o => !o.InHistory)
                                    .Where(o => dbi.statesFilter.Contains(o.FkRecordStateTypeId));

                if (model.Organization != null)
                {
                    taskService = taskService.Where(d => d.FkOrganizationParentId == model.Organization.Id && d.FkOrganizationParentVersion == model.Organization.Version);
                }

                if (!string.IsNullOrEmpty(model.Name))
                {
                    taskService = taskService.Where(o => o.ServiceTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, $"%{model.Name}%")));
                }

                if (model.RecordStateTypeIds != null && model.RecordStateTypeIds.Any())
                {
                    taskService = taskService.Where(o => model.RecordStateTypeIds.Contains(o.FkRecordStateTypeId));
                }

                taskService = taskService.Where(PermissionsHelper.HasServicePermission(model.UserIdentity.Id, profiles));
            }
            else
            {
                // Excluded services are reduced to rows with a negative key.
                taskService = dbi.serviceRepository.Select()
                            .Where(s => s.PkServiceId < 0);
            }

            // Each row's Name and RecordStateType take the first text in the user's language.
            // Organization is the parent id and version, and UpdatedBy falls back to the creator's
            // display name when the updater's is null. ObjectTypeId tells apart rows from
            // different tables that share the same id and version. Concat keeps duplicates, and
            // the combined order comes only from OrderBy(sortBy), so rows of all four types are
            // sorted together rather than grouped by type.
            paging.QueryAsync = taskOrgs.Select(o => new TaskResultModel()
            {
                Id = new IdVersion() { Id = o.PkOrganizationId, Version = o.PkOrganizationVersion },
                ObjectTypeId = (int)ObjectTypes.Organization,
                Name = Convert.ToString(o.OrganizationTexts.FirstOrDefault(e => e.Language == model.UserIdentity.Language).Name),
                Organization = new IdVersion() { Id = o.FkOrganizationParentId, Version = o.FkOrganizationParentVersion },
                RecordStateTypeId = (int?)o.FkRecordStateTypeId,
                RecordStateType = (o.FkRecordStateType != null ? o.FkRecordStateType.RecordStateTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null),
                UpdatedBy = o.FkUpdatedByNavigation.DisplayName ?? o.FkCreatedByNavigation.DisplayName
            })
            .Concat(taskDoc.Select(o => new TaskResultModel()
            {
                        Id = new IdVersion() { Id = o.PkDocumentId, Version = o.PkDocumentVersion },
                        ObjectTypeId = (int)ObjectTypes.Document,
                        Name = Convert.ToString(o.DocumentTexts.FirstOrDefault(e => e.Language == model.UserIdentity.Language).Name),
                        Organization = new IdVersion() { Id = o.FkOrganizationParentId, Version = o.FkOrganizationParentVersion },
                        RecordStateTypeId = (int?)o.FkRecordStateTypeId,
                        RecordStateType = (o.FkRecordStateType != null ? o.FkRecordStateType.RecordStateTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null),
                        UpdatedBy = o.FkUpdatedByNavigation.DisplayName ?? o.FkCreatedByNavigation.DisplayName
                    })
            ).Concat(taskPoC.Select(o => new TaskResultModel()
            {
                Id = new IdVersion() { Id = o.PkPointOfCareId, Version = o.PkPointOfCareVersion },
                ObjectTypeId = (int)ObjectTypes.PointOfCare,
                Name = Convert.ToString(o.PointOfCareTexts.FirstOrDefault(e => e.Language == model.UserIdentity.Language).Name),
                Organization = new IdVersion() { Id = o.FkOrganizationParentId, Version = o.FkOrganizationParentVersion },
                RecordStateTypeId = (int?)o.FkRecordStateTypeId,
                RecordStateType = (o.FkRecordStateType != null ? o.FkRecordStateType.RecordStateTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null),
                UpdatedBy = o.FkUpdatedByNavigation.DisplayName ?? o.FkCreatedByNavigation.DisplayName
            })
            ).Concat(taskService.Select(o => new TaskResultModel()
            {
                Id = new IdVersion() { Id = o.PkServiceId, Version = o.PkServiceVersion },
                ObjectTypeId = (int)ObjectTypes.Service,
                Name = Convert.ToString(o.ServiceTexts.FirstOrDefault(e => e.Language == model.UserIdentity.Language).Name),
                Organization = new IdVersion() { Id = o.FkOrganizationParentId, Version = o.FkOrganizationParentVersion },
                RecordStateTypeId = (int?)o.FkRecordStateTypeId,
                RecordStateType = (o.FkRecordStateType != null ? o.FkRecordStateType.RecordStateTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null),
                UpdatedBy = o.FkUpdatedByNavigation.DisplayName ?? o.FkCreatedByNavigation.DisplayName
            })).AsQueryable().OrderBy(sortBy);
        }

        #endregion
    }
}
