/*
 * Manages recipient types and their per-language name and description texts through the injected
 * repository: paged search, single read, create, per-language update, soft delete and a plain
 * id/name list. Search, read, update and delete all ignore rows that are deleted or inactive,
 * while the list only ignores deleted rows, so inactive types still appear there. Each CRUD method
 * answers with a GenericApiResponse whose error code is NoError or RecipientTypeNotExists, and the
 * list returns bare Filter items.
 */
using System.Linq.Expressions;
using Torsavex.CES.API.Core.Data.Entities.Recipients;
using Torsavex.CES.API.Core.Data.Interfaces.Recipients;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Recipients.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.Recipients.Settings;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Recipients.Setttings
{
    public class RecipientTypeService : IRecipientTypesService
    {
        #region constants
        private readonly IRecipientTypeRepository recipientTypeRepository;
        #endregion constants

        #region constructors

        public RecipientTypeService(IRecipientTypeRepository recipientTypeRepository)
        {
            this.recipientTypeRepository = recipientTypeRepository;
        }
        #endregion constructors

        #region methods

        #region public
        public async Task<GenericApiResponse> SearchAsync(RecipientTypeSearchModel model)
        {

            string sortBy = model.SortBy;
            if (string.IsNullOrEmpty(sortBy))
            {
                // Default order is newest id first; sortBy is applied to the projected
                // RecipientTypeResultModel, so a caller's value must name one of its members, such
                // as "RecipientTypeId asc".
                sortBy = "RecipientTypeId desc";
            }

            var paging = new PagingModel<RecipientTypeResultModel>(model.PageNumber, model.PageSize);
            // The delegate only builds the query and hands it to paging.QueryAsync; running it and
            // cutting out the requested page is left to PagingModel.
            await paging.ExecuteAsync(async () =>
            {
                var query = recipientTypeRepository.Select().Include(x => x.RecipientTypeTexts).Where(x => !x.Deleted && x.Active);
                // A null or empty id list means no id filter rather than an empty result.
                if (model.RecipientTypeIds != null && model.RecipientTypeIds.Any())
                {
                    query = query.Where(e => model.RecipientTypeIds.Contains(e.PkRecipientTypeId));
                }

                if (!string.IsNullOrEmpty(model.Name))
                {
                    // Matches a substring, so Name "ema" finds "Email", but only among texts in
                    // the caller's language; a type named that way only in another language is not
                    // found.
                    query = query.Where(o => o.RecipientTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, "%" + model.Name + "%")));
                }

                if (!string.IsNullOrEmpty(model.Description))
                {
                    query = query.Where(o => o.RecipientTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Description, "%" + model.Description + "%")));
                }

                // Only texts in the caller's language are projected, so a type with no such text
                // is returned with an empty Texts sequence.
                paging.QueryAsync = query.Select(e => new RecipientTypeResultModel() 
                {
                    RecipientTypeId = e.PkRecipientTypeId,
                    Texts = e.RecipientTypeTexts.Where(t => t.Language == model.UserIdentity.Language).Select(t => new TextModel()
                    {
                        Name = t.Name,
                        Description = t.Description,
                        Language = t.Language
                    })
                }).OrderBy(sortBy);
            });

            return new GenericApiResponse()
            {
                Code = ErrorCodes.NoError,
                Description = string.Empty,
                Data = paging
            };
        }

        public async Task<GenericApiResponse> GetAsync(RecipientTypeGetModel model)
        {

            var recipientType = await recipientTypeRepository
                                     .Select()
                                     .Include(x => x.RecipientTypeTexts)
                                     .FirstOrDefaultAsync(x => x.PkRecipientTypeId == model.RecipientTypeId && !x.Deleted && x.Active);

            // Deleted and inactive types are reported the same way as ids that do not exist.
            if (recipientType == null)
            {
                return new GenericApiResponse(ErrorCodes.RecipientTypeNotExists);
            }


            // Unlike search, the single read returns texts in every stored language.
            return new GenericApiResponse(ErrorCodes.NoError)
            {
                Data = new RecipientTypeResultModel()
                {
                    RecipientTypeId = recipientType.PkRecipientTypeId,
                    Texts = recipientType.RecipientTypeTexts.Select(t => new TextModel()
                    {
                        Name = t.Name,
                        Description = t.Description,
                        Language = t.Language
                    })
                }
            };
        }


        public async Task<GenericApiResponse> CreateAsync(RecipientTypeCreateModel model)
        {

            // The entity's own Name is copied from the text whose Language is "en", so the model
            // must carry an English text.
            RecipientType recipientType = new RecipientType()
            {
                Name = model.Texts.FirstOrDefault(t => t.Language == LanguagesEnum.en.ToString()).Name,
            };

            // Enum.IsDefined on a string checks member names case-sensitively, so "en" is kept
            // while "EN" or an unknown code is silently dropped.
            recipientType.RecipientTypeTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language)).Select(t => new RecipientTypeText()
            {
                Name = t.Name,
                Description = t.Description,
                Language = t.Language
            }).ToList();

            recipientType.FkCreatedBy = model.UserIdentity.Id;

            await recipientTypeRepository.AddAsync(recipientType, true);

            // The new id is read from the entity after AddAsync has run.
            return new GenericApiResponse(ErrorCodes.NoError)
            {
                Data = recipientType.PkRecipientTypeId,
            };
        }


        public async Task<GenericApiResponse> UpdateAsync(RecipientTypeUpdateModel model)
        {

            var recipientType = await recipientTypeRepository
                                     .Get()
                                     .Include(x => x.RecipientTypeTexts)
                                     .FirstOrDefaultAsync(x => x.PkRecipientTypeId == model.RecipientTypeId && !x.Deleted && x.Active);
            if (recipientType == null)
            {
                return new GenericApiResponse(ErrorCodes.RecipientTypeNotExists);
            }


            // Works as an upsert per language: a matching text is overwritten, a missing one is
            // added, and languages absent from the model are left unchanged. Languages are not
            // checked against LanguagesEnum here. If the model repeats a language, the later entry
            // wins because the first one is already in the collection.
            foreach (var text in model.Texts)
            {
                var recipientTypeText = recipientType.RecipientTypeTexts.FirstOrDefault(t => t.Language == text.Language);
                if (recipientTypeText == null)
                {
                    recipientTypeText = new RecipientTypeText()
                    {
                        Language = text.Language
                    };
                    recipientType.RecipientTypeTexts.Add(recipientTypeText);
                }

                recipientTypeText.Name = text.Name;
                recipientTypeText.Description = text.Description;
            }

            // Local server time, not UTC.
            recipientType.Updated = DateTime.Now;
            recipientType.FkUpdatedBy = model.UserIdentity.Id;

            await recipientTypeRepository.UpdateAsync(recipientType);

            return GenericApiResponse.Ok;
        }


        public async Task<GenericApiResponse> DeleteAsync(RecipientTypeDeleteModel model)
        {
            var recipientType = await recipientTypeRepository
                                     .Get()
                                     .Include(x => x.RecipientTypeTexts)
                                     .FirstOrDefaultAsync(x => x.PkRecipientTypeId == model.RecipientTypeId && !x.Deleted && x.Active);

            if (recipientType == null)
            {
                return new GenericApiResponse(ErrorCodes.RecipientTypeNotExists);
            }

            // Soft delete keeps the row and its texts; afterwards read, update and delete answer
            // RecipientTypeNotExists for this id.
            recipientType.Deleted = true;
            recipientType.Updated = DateTime.Now;
            recipientType.FkUpdatedBy = model.UserIdentity.Id;

            await recipientTypeRepository.UpdateAsync(recipientType);

            return GenericApiResponse.Ok;
        }

        #endregion public

        #region List Methods 
        public async Task<List<Filter>> GetListAsync(ListModel model)
        {


            // An unsupported language yields null rather than an empty list, so callers must check
            // for null.
            if (Enum.IsDefined(typeof(LanguagesEnum), model.Lang) == false)
            {
                return null;
            }

            // Inactive types are included here because only Deleted is filtered. A type with no
            // text in the requested language gets a null Name. Distinct removes only rows whose id
            // and name are both equal, and the result is sorted by name.
            var query = recipientTypeRepository
                                     .Select()
                                     .Include(x => x.RecipientTypeTexts)
                                     .Where(o => !o.Deleted)
                                     .Select(e => new Filter()
                                     {
                                         Id = e.PkRecipientTypeId,
                                         Name = e.RecipientTypeTexts.FirstOrDefault(t => t.Language == model.Lang).Name

                                     })
                                     .Distinct()
                                     .OrderBy(o => o.Name);

            return await query.ToListAsync();
        }
        #endregion  

        #endregion methods
    }
}
