/*
 * Manages channel types and their per-language name and description texts, reading and writing
 * them through the injected repository. Search, get, update and delete only see rows that are not
 * flagged Deleted and are flagged Active. Delete is a soft delete that sets the Deleted flag
 * instead of removing the row. Each CRUD method returns a GenericApiResponse holding either an Ok
 * code with data or a not-found code. GetListAsync instead returns a plain id and name list for
 * one language, and texts are matched to records by their Language value throughout.
 */
using Torsavex.CES.API.Core.Data.Entities.Channels;
using Torsavex.CES.API.Core.Data.Interfaces.Channels;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Channels.Settings;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Services.Interfaces.Channels.Settings;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Channels.Setttings
{
    public class ChannelTypeService : IChannelTypesService
    {
        /// <summary>
        /// The single data access point shared by every method; all reads start from its Get query
        /// or its FirstOrDefaultAsync.
        /// </summary>
        private readonly IChannelTypeRepository channelTypeRepository;

        public ChannelTypeService(IChannelTypeRepository channelTypeRepository)
        {
            this.channelTypeRepository = channelTypeRepository;
        }

        #region CRUD

        public async Task<GenericApiResponse> SearchAsync(ChannelTypeSearchModel model)
        {
            // Falls back to newest first by id when the caller gives no sort; the string feeds the
            // string-based OrderBy below, so it must name a property of ChannelTypeResultModel
            // such as ChannelTypeId.
            string sortBy = model.SortBy;

            if (String.IsNullOrEmpty(model.SortBy))
            {
                sortBy = "ChannelTypeId desc";
            }

            var paging = new PagingModel<ChannelTypeResultModel>(model.PageNumber, model.PageSize);
            // The lambda builds the filtered, projected query and hands it to paging through
            // QueryAsync; page number and size come from the constructor above.
            await paging.ExecuteAsync(async () =>
            {
                //consulta basica
                var qry = channelTypeRepository.Get()
                                                .Include(x => x.ChannelTypeTexts)
                                                .Where(x => !x.Deleted && x.Active);

                //aplica filtros
                if (model.ChannelTypeIds != null && model.ChannelTypeIds.Any())
                {
                    // A null or empty id list adds no filter, rather than matching nothing.
                    qry = qry.Where(e => model.ChannelTypeIds.Contains(e.PkChannelTypeId));
                }

                if (!string.IsNullOrEmpty(model.Name))
                {
                    // Matches a substring of the name only in the caller's language, so a name
                    // stored only in another language is not found; for Name "web" the pattern
                    // becomes "%web%".
                    qry = qry.Where(o => o.ChannelTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, "%" + model.Name + "%")));
                }

                if (!string.IsNullOrEmpty(model.Description))
                {
                    // Uses the same language-bound substring match as the name filter, applied to
                    // the description; when both are given, a record must satisfy both.
                    qry = qry.Where(o => o.ChannelTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Description, "%" + model.Description + "%")));
                }

                //se pagina la consulta y se aplica el select
                paging.QueryAsync = qry.Select(e => new ChannelTypeResultModel
                                        {
                                            ChannelTypeId = e.PkChannelTypeId,
                                            Texts = e.ChannelTypeTexts.Where(t => t.Language == model.UserIdentity.Language).Select(t => new TextModel
                                            {
                                                Name = t.Name,
                                                Description = t.Description,
                                                Language = t.Language
                                            })
                                        })
                                        .OrderBy(sortBy);

            });

            // The code is Ok even when no rows match; the paging object is the payload.
            return new GenericApiResponse
            {
                Code = ErrorCodes.Ok,
                Description = string.Empty,
                Data = paging,
            };

        }

        /// <param name="model">Data model.</param>
        public async Task<GenericApiResponse> GetAsync(ChannelTypeGetModel model)
        {
            // Applies the same not-deleted and active rule as the search, so a soft-deleted id
            // reads as not found.
            var response = await channelTypeRepository.Get()
                                                    .Include(x => x.ChannelTypeTexts)
                                                    .FirstOrDefaultAsync(x => x.PkChannelTypeId == model.ChannelTypeId 
                                                                                && !x.Deleted && x.Active);
            if (response == null)
            {
                return new GenericApiResponse(ErrorCodes.ErrorCodesRecordNotFound);
            }

            // Returns texts in all languages, unlike SearchAsync, which keeps only the caller's
            // language.
            var result = new ChannelTypeResultModel
            {
                ChannelTypeId = response.PkChannelTypeId,
                Texts = response.ChannelTypeTexts.Select(t => new TextModel
                {
                    Name = t.Name,
                    Description = t.Description,
                    Language = t.Language
                })
            };

            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = result
            };
        }

        public async Task<GenericApiResponse> CreateAsync(ChannelTypeCreateModel model)
        {
            // The entity's own Name is copied from the first text in request order, whatever its
            // language, even if that text is dropped by the language filter below.
            var channelType = new ChannelType
            {
                Name = model.Texts.FirstOrDefault().Name
            };

            // Texts whose Language is not a defined LanguagesEnum value are silently dropped; two
            // texts where one carries an undefined language value store one row.
            channelType.ChannelTypeTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language))
                                                    .Select(t => new ChannelTypeText
                                                    {
                                                        Name = t.Name,
                                                        Description = t.Description,
                                                        Language = t.Language
                                                    }).ToList();
            
            channelType.FkCreatedBy = model.UserIdentity.Id;

            // Data reads PkChannelTypeId from the entity after this call, so the key must be
            // populated once AddAsync returns.
            await channelTypeRepository.AddAsync(channelType, true);

            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = channelType.PkChannelTypeId,
            };
        }

        public async Task<GenericApiResponse> UpdateAsync(ChannelTypeUpdateModel model)
        {
            var channelType = await channelTypeRepository.Get()
                                                    .Include(x => x.ChannelTypeTexts)
                                                    .FirstOrDefaultAsync(x => x.PkChannelTypeId == model.ChannelTypeId 
                                                                                && !x.Deleted && x.Active);
            if (channelType == null)
            {
                return new GenericApiResponse(ErrorCodes.ErrorCodesRecordNotFound);
            }
            
            // Upserts per language: an existing text for that language is overwritten and a
            // missing one is added. Languages absent from the request keep their stored text, and
            // none are removed. If two request texts share a language, the second finds the first
            // and overwrites it, so the later one wins.
            foreach (var text in model.Texts)
            {
                var channelTypeText = channelType.ChannelTypeTexts.FirstOrDefault(t => t.Language == text.Language);

                if (channelTypeText == null)
                {
                    channelTypeText = new ChannelTypeText
                    {
                        Language = text.Language
                    };

                    channelType.ChannelTypeTexts.Add(channelTypeText);
                }

                channelTypeText.Name = text.Name;
                channelTypeText.Description = text.Description;
            }

            // Updated and FkUpdatedBy are stamped even when the request carries no texts.
            channelType.Updated = DateTime.Now;

            channelType.FkUpdatedBy = model.UserIdentity.Id;
            
            await channelTypeRepository.UpdateAsync(channelType);

            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> DeleteAsync(ChannelTypeDeleteModel model)
        {
            // Loads without texts, since only flags on the parent row change.
            var channelType = await channelTypeRepository.FirstOrDefaultAsync(x => x.PkChannelTypeId == model.ChannelTypeId 
                                                                                && !x.Deleted && x.Active);
            if (channelType == null)
            {
                return new GenericApiResponse(ErrorCodes.ErrorCodesRecordNotFound);
            }

            // The row stays but the Deleted flag hides it from every query in this class; deleting
            // the same id again yields not found.
            channelType.Deleted = true;
            channelType.Updated = DateTime.Now;
            channelType.FkUpdatedBy = model.UserIdentity.Id;
            
            await channelTypeRepository.UpdateAsync(channelType);

            return GenericApiResponse.Ok;
        }

        #endregion

        public async Task<List<Filter>> GetListAsync(ListModel model)
        {
            // An undefined language returns null rather than an empty list, so callers must handle
            // null.
            if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang))
            {
                return null;
            }

            // Filters only on Deleted, so inactive channel types still appear here. Each Name
            // comes from the text in the requested language, and the results are de-duplicated and
            // then sorted by that name.
            var response = await channelTypeRepository.Get()
                                                .Include(x => x.ChannelTypeTexts)
                                                .Where(o => !o.Deleted)
                                                .Select(e => new Filter
                                                {
                                                    Id = e.PkChannelTypeId,
                                                    Name = e.ChannelTypeTexts.FirstOrDefault(t => t.Language == model.Lang).Name
                                                }).Distinct()
                                                .OrderBy(o => o.Name)
                                                .ToListAsync();
            return response;

        }

    }
}
