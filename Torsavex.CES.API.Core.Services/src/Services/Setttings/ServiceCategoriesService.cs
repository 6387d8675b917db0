/*
 * Serves service categories and their per-language texts through a single repository: a paged,
 * filtered search, a lookup list for filters, a fetch by id, and create, update and soft delete.
 * Search, get, update and delete only see rows that are not deleted and are active, so a missing,
 * deleted or inactive id gives NotFoundServiceCategory. The lookup list checks only the deleted
 * flag. Deleting sets the flag instead of removing the row, so a deleted category drops out of
 * every later query here. No state is shared between calls apart from the injected repository.
 */
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Services.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.Services.Settings;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Services.Setttings
{
    /// <summary>
    /// The service categories service class
    /// </summary>
    public class ServiceCategoriesService : IServiceCategoriesService
    {
        /// <summary>
        /// Every method reads or writes categories through this repository, using Select() for
        /// reads and Get() for the rows that update and delete change.
        /// </summary>
        private readonly IServiceCategoryRepository _serviceCategoryRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceCategoriesService"/> class
        /// </summary>
        /// <param name="serviceCategoryRepository">The service category repository</param>
        public ServiceCategoriesService(IServiceCategoryRepository serviceCategoryRepository)
        {
            _serviceCategoryRepository = serviceCategoryRepository;
        }

        /// <summary>
        /// Asynchronous search of service categories method
        /// </summary>
        /// <param name="model">The search model</param>
        /// <returns>A generic api response</returns>
        public async Task<GenericApiResponse> SearchAsync(ServiceCategorySearchModel model)
        {
            var sortBy = model.SortBy;
            if (string.IsNullOrEmpty(model.SortBy))
            {
                // When no sort is given, newest ids come first; the string form names a
                // result-model property and a direction.
                sortBy = $"{nameof(ServiceCategoryResultModel.ServiceCategoryId)} desc";
            }

            // The paging model is built before the query exists and is itself returned as Data,
            // carrying the page number and size from the request.
            var paging = new PagingModel<ServiceCategoryResultModel>(model.PageNumber, model.PageSize);
            await paging.ExecuteAsync(async () =>
            {
                // No ToList is called in this lambda, so the filters below only compose the query;
                // it is handed to paging through QueryAsync at the end.
                var serviceCategories = _serviceCategoryRepository.Select()
                            .Include(x => x.FkServiceCategoryParent)
                            .Include(x => x.ServiceCategoryTexts)
                            .Where(x => !x.Deleted && x.Active);

                // A null or empty id list means no filter rather than no results.
                if (model.ServiceCategoryIds != null && model.ServiceCategoryIds.Any())
                {
                    serviceCategories = serviceCategories.Where(e => model.ServiceCategoryIds.Contains(e.PkServiceCategoryId));
                }

                if (model.ServiceCategoryParentIds != null && model.ServiceCategoryParentIds.Any())
                {
                    // Root categories, which have no parent id, can never match this filter,
                    // because the null check comes before Contains.
                    serviceCategories = serviceCategories.Where(e => e.FkServiceCategoryParentId != null && model.ServiceCategoryParentIds.Contains(e.FkServiceCategoryParentId.Value));
                }

                if (!string.IsNullOrEmpty(model.Name))
                {
                    // The search term is matched as a substring with LIKE against the text in the
                    // caller's language, either on the category itself or on its parent. For
                    // example, Name "clean" returns a child whose own text is "Windows" when its
                    // parent's text is "Cleaning".
                    serviceCategories = serviceCategories.Where(o => o.ServiceCategoryTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, $"%{model.Name}%"))
                                                               || (o.FkServiceCategoryParent != null && o.FkServiceCategoryParent.ServiceCategoryTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, $"%{model.Name}%"))));
                }

                if (!string.IsNullOrEmpty(model.Description))
                {
                    // Description uses the same rule as Name, and when both are given both must
                    // hold, since the Where calls are chained.
                    serviceCategories = serviceCategories.Where(o => o.ServiceCategoryTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Description, $"%{model.Description}%"))
                                                               || (o.FkServiceCategoryParent != null && o.FkServiceCategoryParent.ServiceCategoryTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Description, $"%{model.Description}%"))));
                }

                // Only texts in the caller's language are projected, so a category with no text in
                // that language comes back with an empty Texts sequence. The parent name is null
                // for root categories.
                paging.QueryAsync = serviceCategories
                    .Select(e => new ServiceCategoryResultModel
                    {
                        ServiceCategoryId = e.PkServiceCategoryId,
                        ServiceCategoryParentId = e.FkServiceCategoryParentId,
                        ServiceCategoryParentName = e.FkServiceCategoryParent != null ? e.FkServiceCategoryParent.ServiceCategoryTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null,
                        Texts = e.ServiceCategoryTexts
                            .Where(t => t.Language == model.UserIdentity.Language)
                            .Select(t => new TextModel
                            {
                                Name = t.Name,
                                Description = t.Description,
                                Language = t.Language
                            })
                    })
                    .OrderBy(sortBy);
            });

            // The response is always Ok here, even when the page is empty.
            return new GenericApiResponse()
            {
                Code = ErrorCodes.Ok,
                Description = string.Empty,
                Data = paging,
            };
        }

        /// <summary>
        /// Get list async method
        /// </summary>
        /// <param name="model">The list model</param>
        /// <returns>The list of filters</returns>
        public async Task<List<Filter>> GetListAsync(ListModel model)
        {
            // An unknown language returns null instead of an empty list, so callers must handle
            // null.
            if (Enum.IsDefined(typeof(LanguagesEnum), model.Lang))
            {
                // Unlike search, inactive categories are included here and only deleted ones are
                // left out. The base Name must be non-empty, but the shown Name comes from the
                // text in the requested language. State carries the parent id so the caller can
                // group children. Distinct runs on the projected filters and the result is sorted
                // by the localized name.
                return (await _serviceCategoryRepository.Select()
                        .Include(x => x.ServiceCategoryTexts)
                        .Where(o => !o.Deleted && !string.IsNullOrEmpty(o.Name))
                        .Select(e => new Filter
                        {
                            Id = e.PkServiceCategoryId,
                            Name = e.ServiceCategoryTexts.FirstOrDefault(t => t.Language == model.Lang).Name,
                            State = e.FkServiceCategoryParentId
                        })
                        .Distinct()
                        .OrderBy(o => o.Name)
                        .ToListAsync());
            }

            return null;
        }

        /// <summary>
        /// Asynchronous method to get a service category
        /// </summary>
        /// <param name="model">The service category model</param>
        /// <returns>A generic api response</returns>
        public async Task<GenericApiResponse> GetAsync(ServiceCategoryGetModel model)
        {
            // The same active and non-deleted rule as search applies, so an existing but inactive
            // id is reported as not found.
            var serviceCategory = await _serviceCategoryRepository.Select()
                .Include(x => x.ServiceCategoryTexts)
                .Where(x => x.PkServiceCategoryId == model.ServiceCategoryId && !x.Deleted && x.Active)
                .FirstOrDefaultAsync();
            if (serviceCategory == null)
            {
                return new GenericApiResponse(ErrorCodes.NotFoundServiceCategory);
            }

            // Unlike search, all texts in every language are returned, and no parent name is
            // filled in.
            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = new ServiceCategoryResultModel
                {
                    ServiceCategoryId = serviceCategory.PkServiceCategoryId,
                    ServiceCategoryParentId = serviceCategory.FkServiceCategoryParentId,
                    Texts = serviceCategory.ServiceCategoryTexts.Select(t => new TextModel
                    {
                        Name = t.Name,
                        Description = t.Description,
                        Language = t.Language
                    })
                }
            };
        }

        /// <summary>
        /// Creates the category asynchronously
        /// </summary>
        /// <param name="model">The create model</param>
        /// <returns>A generic api response</returns>
        public async Task<GenericApiResponse> CreateAsync(ServiceCategoryCreateModel model)
        {
            // The base Name is copied from the English text entry. Only texts whose Language is a
            // defined LanguagesEnum member are stored; others are silently dropped. For example,
            // entries en and xx save a single English text.
            var serviceCategory = new ServiceCategory
            {
                Name = model.Texts.FirstOrDefault(t => t.Language == Domain.Enums.LanguagesEnum.en.ToString()).Name,
                ServiceCategoryTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language)).Select(t => new ServiceCategoryText
                {
                    Name = t.Name,
                    Description = t.Description,
                    Language = t.Language
                }).ToList(),
                FkServiceCategoryParentId = model.ServiceCategoryParentId,
                FkCreatedBy = model.UserIdentity.Id
            };

            // The new id is read only after this awaited add completes.
            await _serviceCategoryRepository.AddAsync(serviceCategory, true);

            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = serviceCategory.PkServiceCategoryId,
            };
        }

        /// <summary>
        /// Updates the category asynchronously
        /// </summary>
        /// <param name="model">The update model</param>
        /// <returns>A generic api response</returns>
        public async Task<GenericApiResponse> UpdateAsync(ServiceCategoryUpdateModel model)
        {
            // The row is loaded together with its texts so that the texts can be matched by
            // language and edited in place below.
            var serviceCategory = await _serviceCategoryRepository.Get()
                .Include(x => x.ServiceCategoryTexts)
                .Where(x => x.PkServiceCategoryId == model.ServiceCategoryId && !x.Deleted && x.Active)
                .FirstOrDefaultAsync();
            if (serviceCategory == null)
            {
                return new GenericApiResponse(ErrorCodes.NotFoundServiceCategory);
            }

            // Update
            foreach (var text in model.Texts)
            {
                // Texts are matched by language. Languages absent from the request keep their
                // stored text, and languages not yet stored get a new entry; nothing is removed
                // here.
                var serviceCategoryText = serviceCategory.ServiceCategoryTexts.FirstOrDefault(t => t.Language == text.Language);
                if (serviceCategoryText == null)
                {
                    serviceCategoryText = new ServiceCategoryText
                    {
                        Language = text.Language
                    };
                    serviceCategory.ServiceCategoryTexts.Add(serviceCategoryText);
                }

                serviceCategoryText.Name = text.Name;
                serviceCategoryText.Description = text.Description;
            }

            // A category given itself as parent is turned into a root category rather than
            // rejected. For example, id 5 with parent 5 is stored with no parent.
            if (model.ServiceCategoryParentId == model.ServiceCategoryId)
            {
                model.ServiceCategoryParentId = null;
            }

            // The parent id is always overwritten, so sending null detaches the category from its
            // parent.
            serviceCategory.FkServiceCategoryParentId = model.ServiceCategoryParentId;
            // Timestamps use local server time, not UTC.
            serviceCategory.Updated = DateTime.Now;
            serviceCategory.FkUpdatedBy = model.UserIdentity.Id;
            await _serviceCategoryRepository.UpdateAsync(serviceCategory);

            return GenericApiResponse.Ok;
        }

        /// <summary>
        /// Deletes the category asynchronously
        /// </summary>
        /// <param name="model">The delete model</param>
        /// <returns>A generic api response</returns>
        public async Task<GenericApiResponse> DeleteAsync(ServiceCategoryDeleteModel model)
        {
            // A category that is already deleted is not found here, so deleting it twice returns
            // NotFoundServiceCategory the second time.
            var serviceCategory = await _serviceCategoryRepository.Get()
                .Include(x => x.ServiceCategoryTexts)
                .Where(x => x.PkServiceCategoryId == model.ServiceCategoryId && !x.Deleted && x.Active)
                .FirstOrDefaultAsync();
            if (serviceCategory == null)
            {
                return new GenericApiResponse(ErrorCodes.NotFoundServiceCategory);
            }

            // Delete
            serviceCategory.Deleted = true;
            // Only the flag and audit fields change. Its texts and any child categories that point
            // to it as parent are left as they are.
            serviceCategory.Updated = DateTime.Now;
            serviceCategory.FkUpdatedBy = model.UserIdentity.Id;
            // The soft delete is saved through the same update path that UpdateAsync uses.
            await _serviceCategoryRepository.UpdateAsync(serviceCategory);

            // Success carries no data, unlike create, which returns the new id.
            return GenericApiResponse.Ok;
        }
    }
}
