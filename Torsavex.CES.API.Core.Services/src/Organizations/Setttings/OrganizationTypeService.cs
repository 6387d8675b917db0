/*
 * Searches, reads, creates, updates, soft-deletes and lists organization types through the
 * injected repository, mapping entities to result models wrapped in a GenericApiResponse. Each
 * type keeps its localized name and description as a child collection of per-language text rows,
 * so the search, get, create and update paths all read or write that collection along with the
 * parent. The lookups in search, get, update and delete treat rows flagged Deleted or not Active
 * as absent. GetListAsync uses its own filter and returns id/name pairs for filter lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Organizations.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations.Settings;
using Microsoft.EntityFrameworkCore;
using static Torsavex.CES.API.Core.Domain.Helpers.OrderByHelper;

namespace Torsavex.CES.API.Core.Services.Organizations.Setttings
{
    public class OrganizationTypeService : IOrganizationTypesService
    {
        private readonly IOrganizationTypeRepository organizationTypeRepository;

        public OrganizationTypeService(IOrganizationTypeRepository organizationTypeRepository)
        {
            this.organizationTypeRepository = organizationTypeRepository;
        }

        public async Task<GenericApiResponse> SearchAsync(OrganizationTypeSearchModel model)
        {
            // An empty or null SortBy falls back to descending id order; the string is applied
            // after projection, so it must name properties of OrganizationTypeResultModel.
            var sortBy = model.SortBy;
            if (string.IsNullOrEmpty(model.SortBy))
            {
                sortBy = "OrganizationTypeId desc";
            }

            var paging = new PagingModel<OrganizationTypeResultModel>(model.PageNumber, model.PageSize);
            // The delegate only composes the query and assigns it to paging.QueryAsync; paging by
            // PageNumber and PageSize is handled by PagingModel.
            await paging.ExecuteAsync(async () =>
            {
                var query = organizationTypeRepository
                .Get()
                .Include(x => x.OrganizationTypeTexts)
                .Where(x => !x.Deleted && x.Active);

                // An empty id list is treated like null and adds no id filter.
                if (model.OrganizationTypeIds != null && model.OrganizationTypeIds.Any())
                {
                    query = query.Where(e => model.OrganizationTypeIds.Contains(e.PkOrganizationTypeId));
                }
                if (!string.IsNullOrEmpty(model.Name))
                {
                    // Matching is a LIKE substring test limited to texts in the caller's language,
                    // so "dep" matches "Department" in that language, but a match in another
                    // language does not keep the row.
                    query = query.Where(o => o.OrganizationTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, "%" + model.Name + "%")));
                }
                if (!string.IsNullOrEmpty(model.Description))
                {
                    // When both Name and Description are given, both conditions must hold, each
                    // against the caller's language texts.
                    query = query.Where(o => o.OrganizationTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Description, "%" + model.Description + "%")));
                }
                if (model.OrganizationLevel.HasValue)
                {
                    query = query.Where(e => e.OrganizationLevel == model.OrganizationLevel);
                }
                if (model.ParentOrganizationTypeId.HasValue)
                {
                    // ParentOrganizationTypeId filters on the foreign key, so only direct children
                    // of that parent are returned, not deeper descendants.
                    query = query.Where(e => e.FkOrganizationTypeId == model.ParentOrganizationTypeId);
                }

                // Texts are narrowed to the caller's language, so a type with no text in that
                // language still appears but with an empty Texts sequence.
                paging.QueryAsync = query.Select(e => new OrganizationTypeResultModel()
                {
                    OrganizationTypeId = e.PkOrganizationTypeId,
                    Texts = e.OrganizationTypeTexts
                    .Where(t => t.Language == model.UserIdentity.Language)
                    .Select(t => new TextModel
                    {
                        Name = t.Name,
                        Description = t.Description,
                        Language = t.Language
                    }),
                    OrganizationLevel = e.OrganizationLevel,
                    ParentOrganizationTypeId = e.FkOrganizationTypeId,
                }).OrderBy(sortBy);
            });
            // Data carries the PagingModel itself, which holds the page settings and the query
            // result.
            return new GenericApiResponse
            {
                Code = ErrorCodes.Success,
                Description = string.Empty,
                Data = paging,
            };
        }

        public async Task<GenericApiResponse> GetAsync(OrganizationTypeGetModel model)
        {
            var organizationType = await organizationTypeRepository
                .Get()
                .Include(x => x.OrganizationTypeTexts)
                .FirstOrDefaultAsync(x => x.PkOrganizationTypeId == model.OrganizationTypeId
                && !x.Deleted
                && x.Active);

            // Deleted or inactive rows also produce OrganizationTypeNotFound.
            if (organizationType == null)
            {
                return new GenericApiResponse(ErrorCodes.OrganizationTypeNotFound);
            }

            // Unlike SearchAsync, this returns texts in every stored language.
            return new GenericApiResponse(ErrorCodes.Success)
            {
                Data = new OrganizationTypeResultModel
                {
                    OrganizationTypeId = organizationType.PkOrganizationTypeId,
                    Texts = organizationType.OrganizationTypeTexts.Select(t => new TextModel
                    {
                        Name = t.Name,
                        Description = t.Description,
                        Language = t.Language
                    }),
                    OrganizationLevel = organizationType.OrganizationLevel,
                    ParentOrganizationTypeId = organizationType.FkOrganizationTypeId,
                }
            };
        }

        public async Task<GenericApiResponse> CreateAsync(OrganizationTypeCreateModel model)
        {
            // An "en" text must be present: FirstOrDefault yields null without one, and reading
            // Name then throws. Texts whose Language is not an exact, case-sensitive LanguagesEnum
            // member name are dropped, so "en" is kept but "EN" is not.
            var organizationType = new OrganizationType
            {
                Name = model.Texts.FirstOrDefault(t => t.Language == LanguagesEnum.en.ToString()).Name,
                OrganizationTypeTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language)).Select(t => new OrganizationTypeText
                {
                    Name = t.Name,
                    Description = t.Description,
                    Language = t.Language
                }).ToList(),
                OrganizationLevel = model.OrganizationLevel,
                FkOrganizationTypeId = model.ParentOrganizationTypeId,
                FkCreatedBy = model.UserIdentity.Id
            };
            await organizationTypeRepository.AddAsync(organizationType, true);

            // The new key is read from the entity after AddAsync has completed.
            return new GenericApiResponse(ErrorCodes.Success)
            {
                Data = organizationType.PkOrganizationTypeId
            };
        }

        public async Task<GenericApiResponse> UpdateAsync(OrganizationTypeUpdateModel model)
        {
            var organizationType = await organizationTypeRepository
                .Get()
                .Include(x => x.OrganizationTypeTexts)
                .FirstOrDefaultAsync(x => x.PkOrganizationTypeId == model.OrganizationTypeId
                && !x.Deleted
                && x.Active);

            if (organizationType == null)
            {
                return new GenericApiResponse(ErrorCodes.OrganizationTypeNotFound);
            }

            // Each incoming language is upserted; stored languages not in the model are left
            // unchanged, and unlike CreateAsync the language is not checked against LanguagesEnum.
            // The entity's own Name, set from the English text at creation, is not updated.
            foreach (var text in model.Texts)
            {
                // Duplicate languages in model.Texts collapse: the first adds a new text row, the
                // second finds it here and overwrites its values, so the last entry wins.
                var existingText = organizationType.OrganizationTypeTexts.FirstOrDefault(t => t.Language == text.Language);

                if (existingText == null)
                {
                    existingText = new OrganizationTypeText
                    {
                        Language = text.Language
                    };
                    organizationType.OrganizationTypeTexts.Add(existingText);
                }

                existingText.Name = text.Name;
                existingText.Description = text.Description;
            }

            organizationType.OrganizationLevel = model.OrganizationLevel;
            organizationType.FkOrganizationTypeId = model.ParentOrganizationTypeId;
            // Timestamps use local server time.
            organizationType.Updated = DateTime.Now;
            organizationType.FkUpdatedBy = model.UserIdentity.Id;

            await organizationTypeRepository.UpdateAsync(organizationType);
            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> DeleteAsync(OrganizationTypeDeleteModel model)
        {
            // Texts are not loaded because only parent flags are changed; the row is kept and
            // marked Deleted, so a second delete of the same id returns OrganizationTypeNotFound.
            var organizationType = await organizationTypeRepository.FirstOrDefaultAsync(x => x.PkOrganizationTypeId == model.OrganizationTypeId
                && !x.Deleted && x.Active);

            if (organizationType == null)
            {
                return new GenericApiResponse(ErrorCodes.OrganizationTypeNotFound);
            }
            organizationType.Deleted = true;
            organizationType.Updated = DateTime.Now;
            organizationType.FkUpdatedBy = model.UserIdentity.Id;

            await organizationTypeRepository.UpdateAsync(organizationType);
            return GenericApiResponse.Ok;
        }

        public async Task<List<Domain.Models.Filter>> GetListAsync(ListModel model, OrganizationGroupTypeEnum organizationGroupTypeEnum)
        {
            // An unknown language returns null, not an empty list.
            if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang))
            {
                return null;
            }

            // Because && binds tighter than ||, the filter keeps non-deleted types at the given
            // level plus the type with id 1 regardless of its Deleted flag or level; Active is not
            // checked. Name comes from the first text in the requested language, and Distinct
            // removes repeated id/name pairs before ordering by name.
            return await organizationTypeRepository
                .Select()
                .Include(x => x.OrganizationTypeTexts)
                .Where(o => !o.Deleted && o.OrganizationLevel == (int)organizationGroupTypeEnum || o.PkOrganizationTypeId == 1)
                .Select(e => new Domain.Models.Filter
                {
                    Id = e.PkOrganizationTypeId,
                    Name = (e.OrganizationTypeTexts.FirstOrDefault(t => t.Language == model.Lang)).Name
                }).Distinct().OrderBy(o => o.Name).ToListAsync();
        }
    }
}
