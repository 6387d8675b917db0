/*
 * Manages location types and their per-language name and description texts through the repository.
 * It covers paged search, single lookup, create, text update, soft delete and a language-specific
 * id/name list. Every lookup except the list treats a type as live only when it is not Deleted and
 * is Active. So a type flagged by DeleteAsync is no longer found by search, get, update or delete.
 * Search and get shape entities into LocationTypeResultModel with TextModel entries, and most
 * methods wrap their result in GenericApiResponse with an ErrorCodes value, while the list method
 * returns plain Filter items.
 */
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Interfaces.Locations;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Locations.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.Locations.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Locations.Setttings
{
    /// <summary>
    /// Holds no state beyond the injected repository, so each call builds its own query from
    /// scratch.
    /// </summary>
    public class LocationTypeService : ILocationTypesService
    {
        private readonly ILocationTypeRepository locationTypeRepository;
        public LocationTypeService(ILocationTypeRepository locationTypeRepository)
        {
            this.locationTypeRepository = locationTypeRepository;
        }
        public async Task<GenericApiResponse> SearchAsync(LocationTypeSearchModel model)
        {
            var sortBy = model.SortBy;
            // A null or empty sort falls back to highest ids first; the string names
            // LocationTypeId, a property of the projected result model, because the ordering is
            // applied after the Select below.
            if (string.IsNullOrEmpty(model.SortBy))
            {
                sortBy = "LocationTypeId desc";
            }

            var paging = new PagingModel<LocationTypeResultModel>(model.PageNumber, model.PageSize);
            // The callback only builds the query and hands it to paging through QueryAsync; the
            // paging object itself is what goes back as the response data.
            await paging.ExecuteAsync(async () =>
            {
                var query = locationTypeRepository.Select()
                    .Include(x => x.LocationTypeTexts)
                    .Where(x => !x.Deleted && x.Active);

                // A null or empty id list means no id filter at all, not an empty result.
                if (model.LocationTypeIds != null && model.LocationTypeIds.Any())
                {
                    query = query.Where(e => model.LocationTypeIds.Contains(e.PkLocationTypeId));
                }

                if(!string.IsNullOrEmpty(model.Name))
                {
                    // The name and description filters look only at the text in the caller's
                    // language, and wrapping the term in % lets it match anywhere inside the
                    // stored value.
                    query = query.Where(o => o.LocationTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, "%"+model.Name+"%")));
                }

               
                if (!string.IsNullOrEmpty(model.Description))
                {
                    query = query.Where(o => o.LocationTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Description, "%" + model.Description + "%")));
                }

                // Texts is narrowed to the caller's language, so a type with no text in that
                // language still appears, with an empty Texts sequence.
                paging.QueryAsync = query.AsQueryable().Select(e => new LocationTypeResultModel()
                {
                    LocationTypeId = e.PkLocationTypeId,
                    Texts = e.LocationTypeTexts.Where(t => t.Language == model.UserIdentity.Language).Select(t => new TextModel()
                    {
                        Name = t.Name,
                        Description = t.Description,
                        Language = t.Language
                    })
                }).OrderBy(sortBy);
            });

            return new GenericApiResponse
            {
                Code = ErrorCodes.Ok,
                Description = string.Empty,
                Data = paging
            };
        }

        public async Task<GenericApiResponse> GetAsync(LocationTypeGetModel model)
        {
            // Unlike search, every stored language's text is returned here, not only the caller's.
            var entity = await locationTypeRepository.Get()
                .Include(x => x.LocationTypeTexts)
                .FirstOrDefaultAsync(x => x.PkLocationTypeId == model.LocationTypeId && !x.Deleted && x.Active);

            // A missing, deleted or inactive type all give the same LocationTypeNotFound code.
            if (entity == null)
            {
                return new GenericApiResponse(ErrorCodes.LocationTypeNotFound);
            }

            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = new LocationTypeResultModel()
                {
                    LocationTypeId = entity.PkLocationTypeId,
                    Texts = entity.LocationTypeTexts.Select(t =>
                    {
                        return new TextModel()
                        {
                            Name = t.Name,
                            Description = t.Description,
                            Language = t.Language
                        };
                    })
                }
            };
        }

        public async Task<GenericApiResponse> CreateAsync(LocationTypeCreateModel model)
        {
            // The entity's own Name is taken from the English entry, while the text rows keep
            // only entries whose language is a defined LanguagesEnum member.
            var entity = new LocationType()
            {
                Name = model.Texts.FirstOrDefault(t => t.Language == LanguagesEnum.en.ToString()).Name,
                LocationTypeTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language))
                .Select(t => new LocationTypeText()
                {
                    Name = t.Name,
                    Description = t.Description,
                    Language = t.Language

                }).ToList()
            };

            // Only the creator is set here; update and delete set Updated and FkUpdatedBy instead.
            entity.FkCreatedBy = model.UserIdentity.Id;

            await locationTypeRepository.AddAsync(entity, true);
            // The new key is read only after AddAsync has completed.
            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = entity.PkLocationTypeId
            };
        }

        public async Task<GenericApiResponse> UpdateAsync(LocationTypeUpdateModel model)
        {
            var entity = await locationTypeRepository.Get()
                .Include(x => x.LocationTypeTexts)
                .FirstOrDefaultAsync(x => x.PkLocationTypeId == model.LocationTypeId && !x.Deleted && x.Active);

            if (entity == null)
            {
                return new GenericApiResponse(ErrorCodes.LocationTypeNotFound);
            }

            // Request texts are matched to stored rows by exact language string: a match is
            // overwritten, an unmatched language becomes a new row, and stored languages absent
            // from the request stay unchanged. Unlike CreateAsync, languages here are not checked
            // against LanguagesEnum.
            foreach (var text in model.Texts)
            {
                var entityText = entity.LocationTypeTexts.FirstOrDefault(t => t.Language == text.Language);
                if (entityText == null)
                {
                    entityText = new LocationTypeText()
                    {
                        Language = text.Language
                    };
                    entity.LocationTypeTexts.Add(entityText);
                }

                entityText.Name = text.Name;
                entityText.Description = text.Description;
            }

            // Uses local server time, not UTC.
            entity.Updated = DateTime.Now;
            entity.FkUpdatedBy = model.UserIdentity.Id;

            await locationTypeRepository.UpdateAsync(entity);
            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> DeleteAsync(LocationTypeDeleteModel model)
        {
            var entity = await locationTypeRepository.FirstOrDefaultAsync(x => x.PkLocationTypeId == model.LocationTypeId && !x.Deleted && x.Active);

            if (entity == null)
            {
                return new GenericApiResponse(ErrorCodes.LocationTypeNotFound);
            }

            // Soft delete: the row stays, but Deleted makes every live-type filter in this class
            // skip it from now on.
            entity.Deleted = true;
            entity.Updated = DateTime.Now;
            entity.FkUpdatedBy = model.UserIdentity.Id;

            await locationTypeRepository.UpdateAsync(entity);
            return GenericApiResponse.Ok;
        }

        public async Task<List<Filter>> GetListAsync(ListModel model)
        {

            // A language that is not a LanguagesEnum member name returns null rather than an empty
            // list, so callers must handle null.
            if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang))
            {
                return null;
            }

            // Only Deleted is filtered here, so inactive types still appear; each Name is taken
            // from the text in the requested language.
            var terms = await locationTypeRepository.Get().Include(x => x.LocationTypeTexts)
                .Where(o => o.Deleted == false)
                .Select(e => new Filter()
                {
                    Id = e.PkLocationTypeId,
                    Name = e.LocationTypeTexts.FirstOrDefault(t => t.Language == model.Lang).Name,
                })
                .Distinct()
                .OrderBy(o => o.Name)
                .ToListAsync();

            return terms;
        }
    }
}
