/*
 * Manages contact types and their per-language texts through a repository: paged search, single
 * lookup, create, update, soft delete and an id/name list. Search, get, update and delete only see
 * rows that are active and not deleted, while the list skips only deleted rows. Names and
 * descriptions are picked by the caller's language, taken from UserIdentity or from the list
 * model. Each method but GetListAsync wraps its result in a GenericApiResponse with an error code.
 */
using Torsavex.CES.API.Core.Data.Interfaces.Contacts;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.ContactTypes;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using Torsavex.CES.API.Core.Data.Entities.Contacts;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Setttings
{
    public class ContactTypesService : IContactTypesService
    {
        private readonly IContactTypeRepository contactTypeRepository;

        public ContactTypesService(IContactTypeRepository contactTypeRepository)
        {
            this.contactTypeRepository = contactTypeRepository;
        }
        
        public async Task<GenericApiResponse> SearchAsync(ContactTypeSearchModel model)
        {
            var sortBy = model.SortBy;

            // A null or empty SortBy falls back to the newest ids first.
            if (string.IsNullOrEmpty(model.SortBy))
                sortBy = "ContactTypeId desc";

            var paging = new PagingModel<ContactTypeResultModel>(model.PageNumber, model.PageSize);
            // The callback only composes the query and hands it to paging through QueryAsync;
            // nothing in it enumerates the rows.
            await paging.ExecuteAsync(async () =>
            {
                var contactTypes = contactTypeRepository.Select()
                    .Include(x => x.ContactTypeTexts)
                    .Where(x => !x.Deleted && x.Active);

                // A null or empty id list means no id filter, not an empty result.
                if (model.ContactTypeIds != null && model.ContactTypeIds.Any())
                {
                    contactTypes = contactTypes.Where(e => model.ContactTypeIds.Contains(e.PkContactTypeId));
                }

                if (!string.IsNullOrEmpty(model.Name))
                {
                    // The name is wrapped in % on both sides, so it matches any substring, but
                    // only among texts in the caller's language; a type named "Email" in another
                    // language alone is not found. Any % or _ inside model.Name also acts as a
                    // wildcard.
                    contactTypes = contactTypes.Where(o => o.ContactTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, $"%{model.Name}%")));
                }

                // Each row shows the first text whose language matches the caller, so the listed
                // name can differ from the one that matched a filter in another language.
                paging.QueryAsync = contactTypes.AsQueryable().Select( e => new ContactTypeResultModel
                {
                    ContactTypeId = e.PkContactTypeId,
                    Name = e.ContactTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name,
                    Description = e.ContactTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Description
                })
                    .OrderBy(sortBy);
            });
            return new GenericApiResponse
            {
                Code = ErrorCodes.Ok,
                Description = string.Empty,
                Data = paging
            };
        }
        
        public async Task<GenericApiResponse> GetAsync(ContactTypeGetModel model)
        {
            var contactTypeEntity = await contactTypeRepository.Select()
                .Include(x => x.ContactTypeTexts)
                .FirstOrDefaultAsync(x => x.PkContactTypeId == model.ContactTypeId && !x.Deleted && x.Active);
            
            // Inactive or soft-deleted types also give ContactTypeNotFound.
            if (contactTypeEntity == null)
                return new GenericApiResponse(ErrorCodes.ContactTypeNotFound);
            
            // Unlike search, every stored language is returned, not just the caller's.
            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = new ContactTypeGetResultModel
                {
                    ContactTypeId = contactTypeEntity.PkContactTypeId,
                    Texts = contactTypeEntity.ContactTypeTexts.Select(t => new ContactTypeTextModel
                    {
                        Name = t.Name,
                        Description = t.Description,
                        Language = t.Language
                    })
                }
            };
        }
        
        public async Task<GenericApiResponse> CreateAsync(ContactTypeCreateModel model)
        {
            // Texts must hold at least one entry, or FirstOrDefault yields null and reading Name
            // throws. The entity Name copies the first text even when that text's language is
            // dropped by the filter below.
            var contactType = new ContactType
            {
                Name = model.Texts.FirstOrDefault()!.Name,
                ContactTypeTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language))
                                                    .Select(t => new ContactTypeText
                                                    {
                                                        Name = t.Name,
                                                        Description = t.Description,
                                                        Language = t.Language

                                                    }).ToList(),
                FkCreatedBy = model.UserIdentity.Id
            };

            await contactTypeRepository.AddAsync(contactType, true);
            
            // The new key is read from the entity after AddAsync has finished.
            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = contactType.PkContactTypeId
            };
        }

        public async Task<GenericApiResponse> UpdateAsync(ContactTypeUpdateModel model)
        {
            var contactType = await contactTypeRepository.Get()
                .Include(x => x.ContactTypeTexts)
                .FirstOrDefaultAsync(x => x.PkContactTypeId == model.ContactTypeId && !x.Deleted && x.Active);

            if (contactType == null)
                return new GenericApiResponse(ErrorCodes.ContactTypeNotFound);
            
            // Texts are upserted by language: a matching language is overwritten, a new one is
            // added, and stored languages absent from the model are kept. If the model lists one
            // language twice, the second entry finds the text added or matched by the first and
            // overwrites it.
            foreach (var text in model.Texts)
            {
                var contactTypeText = contactType.ContactTypeTexts.FirstOrDefault(t => t.Language == text.Language);
                if (contactTypeText == null)
                {
                    contactTypeText = new ContactTypeText
                    {
                        Language = text.Language
                    };
                    contactType.ContactTypeTexts.Add(contactTypeText);
                }

                contactTypeText.Name = text.Name;
                contactTypeText.Description = text.Description;
            }
            
            // Local server time, not UTC.
            contactType.Updated = DateTime.Now;
            contactType.FkUpdatedBy = model.UserIdentity.Id;
            
            await contactTypeRepository.UpdateAsync(contactType);
            return GenericApiResponse.Ok;
        }
        
        public async Task<GenericApiResponse> DeleteAsync(ContactTypeDeleteModel model)
        {
            var contactType = await contactTypeRepository.FirstOrDefaultAsync(x => x.PkContactTypeId == model.ContactTypeId && !x.Deleted && x.Active);
            if (contactType == null)
                return new GenericApiResponse(ErrorCodes.ContactTypeNotFound);
            
            // Soft delete: the row stays, but every lookup here that checks Deleted skips it
            // afterwards.
            contactType.Deleted = true;
            contactType.Updated = DateTime.Now;
            contactType.FkUpdatedBy = model.UserIdentity.Id;
            
            await contactTypeRepository.UpdateAsync(contactType);
            return GenericApiResponse.Ok;
        }
        
        public async Task<List<Domain.Models.Filter>> GetListAsync(ListModel model)
        {
            // Inactive types are still listed here; only deleted ones are excluded. Distinct runs
            // on the projected id and name pairs, then the list is sorted by name.
            return await contactTypeRepository.Select()
                .Include(x => x.ContactTypeTexts)
                .Where(o => o.Deleted == false)
                .Select(e => new Domain.Models.Filter
                {
                    Id = e.PkContactTypeId,
                    Name = e.ContactTypeTexts.FirstOrDefault(t => t.Language == model.Lang).Name
                })
                .Distinct()
                .OrderBy(o => o.Name)
                .ToListAsync();
        }
    }
}
