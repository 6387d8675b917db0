/*
 * Provides search, single fetch, create, update, soft delete and a lookup list for organization
 * related types and their per-language texts, all through one repository. Every read except the
 * lookup list hides records that are marked Deleted or are not Active, and delete only sets the
 * Deleted flag, so a deleted type disappears from later reads. Search builds its query inside a
 * callback handed to a paging model, create keeps only texts in a defined LanguagesEnum language,
 * and update merges incoming texts into the stored ones by language.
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

namespace Torsavex.CES.API.Core.Services.Organizations.Setttings
{
    public class OrganizationRelatedTypeService : IOrganizationRelatedTypesService
    {
        readonly IOrganizationRelatedTypeRepository organizationRelatedTypeRepository;

        public OrganizationRelatedTypeService(
            IOrganizationRelatedTypeRepository organizationRelatedTypeRepository)
        {
            this.organizationRelatedTypeRepository = organizationRelatedTypeRepository;
        }

        public async Task<GenericApiResponse> SearchAsync(OrganizationRelatedTypeSearchModel model)
        {
            // A null or empty SortBy falls back to the newest-first id order. The sort string is
            // applied after projection, so it must name a property of
            // OrganizationRelatedTypeResultModel, as the default OrganizationRelatedTypeId does,
            // rather than an entity column such as PkOrganizationRelatedTypeId.
            var sortBy = model.SortBy;

            if (string.IsNullOrEmpty(model.SortBy))
            {
                sortBy = "OrganizationRelatedTypeId desc";
            }

            PagingModel<OrganizationRelatedTypeResultModel> paging =
                new PagingModel<OrganizationRelatedTypeResultModel>(model.PageNumber, model.PageSize);

            // The query is not run here; it is built inside this callback and assigned to
            // paging.QueryAsync, with page number and size already given to the paging
            // constructor.
            await paging.ExecuteAsync(async () =>
            {
                var qry = organizationRelatedTypeRepository.Select()
                    .Include(x => x.OrganizationRelatedTypeTexts)
                    .Where(x => !x.Deleted && x.Active);

                // A null or empty id list means no id restriction, not an empty result.
                if (model.OrganizationRelatedTypeIds != null &&
                    model.OrganizationRelatedTypeIds.Any())
                {
                    qry = qry.Where(e =>
                        model.OrganizationRelatedTypeIds.Contains(e.PkOrganizationRelatedTypeId));
                }

                // Name and Description filters each add their own Where, so both must match when
                // both are given. Each matches only texts in the caller's language whose value
                // contains the input, e.g. Name "sup" matches a text named "Supplier group".
                if (!string.IsNullOrEmpty(model.Name))
                {
                    qry = qry.Where(o => o.OrganizationRelatedTypeTexts.Any(e =>
                        e.Language == model.UserIdentity.Language &&
                        EF.Functions.Like(e.Name, $"%{model.Name}%")));
                }
                if (!string.IsNullOrEmpty(model.Description))
                {
                    qry = qry.Where(o => o.OrganizationRelatedTypeTexts.Any(e =>
                        e.Language == model.UserIdentity.Language &&
                        EF.Functions.Like(e.Description, $"%{model.Description}%")));
                }

                // Only the caller's language texts are projected, so without a Name or Description
                // filter a type with no text in that language is still returned, with empty Texts.
                paging.QueryAsync = qry.AsQueryable()
                    .Select(e => new OrganizationRelatedTypeResultModel
                    {
                        OrganizationRelatedTypeId = e.PkOrganizationRelatedTypeId,
                        Texts = e.OrganizationRelatedTypeTexts.Where(t => t.Language ==
                                                        model.UserIdentity.Language)
                            .Select(t => new TextModel
                            {
                                Name = t.Name,
                                Description = t.Description,
                                Language = t.Language
                            })
                    }).OrderBy(sortBy);
            });

            return new GenericApiResponse()
            {
                Code = ErrorCodes.Succeed,
                Description = string.Empty,
                Data = paging
            };
        }


        /// <summary>
        /// Unlike search, this returns texts in every language. A missing, deleted or inactive id
        /// yields Organization_GetAsync_Error3_NotExist.
        /// </summary>
        public async Task<GenericApiResponse> GetAsync(OrganizationRelatedTypeGetModel model)
        {
            OrganizationRelatedType qry = await this.organizationRelatedTypeRepository.Select()
                .Include(x => x.OrganizationRelatedTypeTexts)
                .Where(x => x.PkOrganizationRelatedTypeId == model.OrganizationRelatedTypeId &&
                            !x.Deleted && x.Active)
                .FirstOrDefaultAsync();

            if (qry == null)
            {
                return new GenericApiResponse(ErrorCodes.Organization_GetAsync_Error3_NotExist);
            }

            return new GenericApiResponse(ErrorCodes.Succeed)
            {
                Data = new OrganizationRelatedTypeResultModel
                {
                    OrganizationRelatedTypeId = qry.PkOrganizationRelatedTypeId,
                    Texts = qry.OrganizationRelatedTypeTexts.Select(t => new TextModel()
                    {
                        Name = t.Name,
                        Description = t.Description,
                        Language = t.Language
                    })
                }
            };
        }

        public async Task<GenericApiResponse> CreateAsync(OrganizationRelatedTypeCreateModel model)
        {
            // Texts must hold at least one entry: with none, FirstOrDefault gives null and reading
            // Name throws. The entity Name comes from the first text even if that text's language
            // is later filtered out below.
            var info = new OrganizationRelatedType()
            {
                Name = model.Texts.FirstOrDefault().Name,
                OrganizationRelatedTypeTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language)).Select(t => new OrganizationRelatedTypeText
                {
                    Name = t.Name,
                    Description = t.Description,
                    Language = t.Language
                }
                ).ToList(),
                FkCreatedBy = model.UserIdentity.Id
            };


            await this.organizationRelatedTypeRepository.AddAsync(info);

            // The id is read from the entity after AddAsync, so it is whatever key the add
            // assigned to info.
            return new GenericApiResponse(ErrorCodes.Succeed)
            {
                Data = info.PkOrganizationRelatedTypeId
            };
        }


        /// <summary>
        /// Texts are matched by Language: an existing text is overwritten and a new language is
        /// added, while stored languages absent from the model are left untouched and never
        /// removed. Unlike CreateAsync, languages are not checked against LanguagesEnum, and the
        /// entity's own Name is not changed.
        /// </summary>
        public async Task<GenericApiResponse> UpdateAsync(OrganizationRelatedTypeUpdateModel model)
        {
            OrganizationRelatedType orgType = await this.organizationRelatedTypeRepository
                .Get().Include(x => x.OrganizationRelatedTypeTexts)
                .Where(x => x.PkOrganizationRelatedTypeId == model.OrganizationRelatedTypeId &&
                            !x.Deleted && x.Active)
                .FirstOrDefaultAsync();

            if (orgType == null)
            {
                return new GenericApiResponse(ErrorCodes.Organization_GetAsync_Error3_NotExist);
            }

            foreach (var text in model.Texts)
            {
                // If the model repeats a language, the first pass adds or finds that text and the
                // second finds the same one, so the last Name and Description win.
                var orgTypeText = orgType.OrganizationRelatedTypeTexts.FirstOrDefault(t => t.Language == text.Language);

                if (orgTypeText == null)
                {
                    orgTypeText = new OrganizationRelatedTypeText()
                    {
                        Language = text.Language
                    };

                    orgType.OrganizationRelatedTypeTexts.Add(orgTypeText);
                }

                orgTypeText.Name = text.Name;
                orgTypeText.Description = text.Description;
            }
            
            // Local server time, not UTC, is stored.
            orgType.Updated = DateTime.Now;
            orgType.FkUpdatedBy = model.UserIdentity.Id;
            await this.organizationRelatedTypeRepository.UpdateAsync(orgType);

            return GenericApiResponse.Ok;
        }

        /// <summary>
        /// A record already deleted or inactive is reported as not existing, so deleting twice
        /// returns the NotExist code the second time.
        /// </summary>
        public async Task<GenericApiResponse> DeleteAsync(OrganizationRelatedTypeDeleteModel model)
        {
            OrganizationRelatedType orgType =
                await this.organizationRelatedTypeRepository.FirstOrDefaultAsync(x =>
                    x.PkOrganizationRelatedTypeId == model.OrganizationRelatedTypeId &&
                    !x.Deleted && x.Active);

            if (orgType == null)
            {
                return new GenericApiResponse(ErrorCodes.Organization_GetAsync_Error3_NotExist);
            }

            // Only Deleted is set; Active keeps its value.
            orgType.Deleted = true;

            orgType.Updated = DateTime.Now;
            orgType.FkUpdatedBy = model.UserIdentity.Id;

            await this.organizationRelatedTypeRepository.UpdateAsync(orgType);

            return GenericApiResponse.Ok;
        }

        /// <summary>
        /// An undefined language returns null rather than an empty list. This list filters only on
        /// Deleted, so inactive types appear here although other reads hide them.
        /// </summary>
        public async Task<List<Filter>> GetListAsync(ListModel model)
        {
            if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang))
            {
                return null;
            }
            // Each Name is the type's text in the requested language; a type with no such text
            // gets a null Name. Results are sorted by that name.
            return await this.organizationRelatedTypeRepository.Select()
                .Include(x => x.OrganizationRelatedTypeTexts)
                .Where(o => !o.Deleted)
                .Select(e => new Filter
                {
                    Id = e.PkOrganizationRelatedTypeId,
                    Name = e.OrganizationRelatedTypeTexts.FirstOrDefault(t => t.Language == model.Lang).Name
                }).Distinct().OrderBy(o => o.Name).ToListAsync();

        }

    }
}
