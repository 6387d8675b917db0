/*
 * Manages document types and their per-language texts through the document type repository: paged
 * search, single lookup, create, update, soft delete and a name list for one language. Search,
 * get, update and delete only see rows that are not Deleted and are Active, so any other row reads
 * as not found. These methods wrap their result in a GenericApiResponse carrying an ErrorCodes
 * value, while the list method returns its filters directly. Texts are told apart only by their
 * Language string, which create and list check against LanguagesEnum names.
 */
using Torsavex.CES.API.Core.Data.Interfaces.Documents;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Documents.Settings;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Services.Interfaces.Documents.Settings;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using System.Linq.Expressions;
using System.Reflection;

namespace Torsavex.CES.API.Core.Services.Documents.Setttings
{
    public class DocumentTypeService : IDocumentTypesService
    {
        private readonly IDocumentTypeRepository documentTypeRepository;

        public DocumentTypeService(IDocumentTypeRepository documentTypeRepository)
        {
            this.documentTypeRepository = documentTypeRepository;
        }

        public async Task<GenericApiResponse> SearchAsync(DocumentTypeSearchModel model)
        {
            var sortBy = model.SortBy;
            if (string.IsNullOrEmpty(model.SortBy))
            {
                // Sorting runs after the projection, so sort expressions name
                // DocumentTypeResultModel properties; with no sort given, the highest ids come
                // first.
                sortBy = "DocumentTypeId desc";
            }

            PagingModel<DocumentTypeResultModel> paging = new PagingModel<DocumentTypeResultModel>(model.PageNumber, model.PageSize);

            // The lambda only builds the query and assigns it to paging.QueryAsync; it does not
            // run it itself.
            await paging.ExecuteAsync(async () =>
            {
                var query = documentTypeRepository.Get().Include(x => x.DocumentTypeTexts).Where(x => !x.Deleted && x.Active);


                // A null or empty id list means no id filter at all.
                if (model.DocumentTypeIds != null && model.DocumentTypeIds.Any())
                {
                    query = query.Where(e => model.DocumentTypeIds.Contains(e.PkDocumentTypeId));
                }
                // Name is matched as a substring with SQL LIKE, and only against the text in the
                // caller's language; any % or _ typed by the user acts as a LIKE wildcard.
                if (!String.IsNullOrEmpty(model.Name))
                {
                    query = query.Where(o =>
                    o.DocumentTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, $"%{model.Name}%")));
                }

                if (!string.IsNullOrEmpty(model.Description))
                {
                    query = query.Where(o =>
                    o.DocumentTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Description, $"%{model.Description}%")));
                }

                // Texts keeps only the caller's language, so a type with no text in that language
                // still appears, with empty Texts.
                paging.QueryAsync = query.AsQueryable().Select(e => new DocumentTypeResultModel()
                {
                    DocumentTypeId = e.PkDocumentTypeId,
                    Texts = e.DocumentTypeTexts.Where(t=>t.Language == model.UserIdentity.Language).Select(t => new TextModel()
                    {
                        Name = t.Name,
                        Description = t.Description,
                        Language = t.Language
                    }),
                }).OrderBy(sortBy);
            });

            return new GenericApiResponse()
            {
                Code = ErrorCodes.Success,
                Description = string.Empty,
                Data = paging
            };
        }

        public async Task<GenericApiResponse> GetAsync(DocumentTypeGetModel model)
        {
            var documentType = await documentTypeRepository.Get()
                 .Include(x => x.DocumentTypeTexts)
                 .FirstOrDefaultAsync(x => x.PkDocumentTypeId == model.DocumentTypeId && !x.Deleted && x.Active);

            if (documentType == null) return new GenericApiResponse(ErrorCodes.DocumentTypeNotFound);

            // Unlike search, every language's text is returned here.
            return new GenericApiResponse(ErrorCodes.Success)
            {
                Data = new DocumentTypeResultModel()
                {
                    DocumentTypeId = documentType.PkDocumentTypeId,
                    Texts = documentType.DocumentTypeTexts.Select(t => new TextModel()
                    {
                        Name = t.Name,
                        Description = t.Description,
                        Language = t.Language
                    })
                }
            };
        }

        public async Task<GenericApiResponse> CreateAsync(DocumentTypeCreateModel model)
        {
            // An "en" text is required: the entity's Name comes from it. Texts whose Language is
            // not a LanguagesEnum name (the check is case-sensitive) are dropped before saving.
            var documentType = new DocumentType()
            {
                Name = model.Texts.FirstOrDefault(t => t.Language == LanguagesEnum.en.ToString()).Name,
                DocumentTypeTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language))
                .Select(t => new DocumentTypeText()
                {
                    Name = t.Name,
                    Description = t.Description,
                    Language = t.Language
                }).ToList(),
                FkCreatedBy = model.UserIdentity.Id,
            };

            // The new id is read back after this call, so it relies on AddAsync having stored the
            // entity.
            await documentTypeRepository.AddAsync(documentType, true);

            return new GenericApiResponse(ErrorCodes.Success)
            {
                Data = documentType.PkDocumentTypeId
            };
        }

        public async Task<GenericApiResponse> UpdateAsync(DocumentTypeUpdateModel model)
        {
            var documentType = await documentTypeRepository.Get()
                 .Include(x => x.DocumentTypeTexts)
                .FirstOrDefaultAsync(x => x.PkDocumentTypeId == model.DocumentTypeId && !x.Deleted && x.Active);

            if (documentType == null) return new GenericApiResponse(ErrorCodes.DocumentTypeNotFound);

            // Each incoming text updates the stored text of the same language or adds one; stored
            // languages absent from the request stay as they are. If a language repeats in the
            // request, the later entry wins, since the first pass already added it.
            foreach (var text in model.Texts)
            {
                var documentTypeText = documentType.DocumentTypeTexts.FirstOrDefault(t => t.Language == text.Language);
                if (documentTypeText == null)
                {
                    documentTypeText = new DocumentTypeText();
                    documentTypeText.Language = text.Language;
                    documentType.DocumentTypeTexts.Add(documentTypeText);
                }
                documentTypeText.Name = text.Name;
                documentTypeText.Description = text.Description;
            }

            // Local server time, not UTC.
            documentType.Updated = DateTime.Now;
            documentType.FkUpdatedBy = model.UserIdentity.Id;
            await documentTypeRepository.UpdateAsync(documentType);

            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> DeleteAsync(DocumentTypeDeleteModel model)
        {
            // Deleting only sets the Deleted flag; the row and its texts remain in the store.
            var documentType = await documentTypeRepository.FirstOrDefaultAsync(x => x.PkDocumentTypeId == model.DocumentTypeId && !x.Deleted && x.Active);

            if (documentType == null) return new GenericApiResponse(ErrorCodes.DocumentTypeNotFound);

            documentType.Deleted = true;
            documentType.Updated = DateTime.Now;
            documentType.FkUpdatedBy = model.UserIdentity.Id;
            await documentTypeRepository.UpdateAsync(documentType);

            return GenericApiResponse.Ok;
        }

        public async Task<List<Filter>> GetListAsync(ListModel model)
        {
            // An unknown language gives null rather than an empty list.
            if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang)) return null;

            // Only Deleted is checked here, so inactive types are listed too; a type with no text
            // in the requested language gets a null Name.
            return await documentTypeRepository.Get().Include(x => x.DocumentTypeTexts).Where(o => !o.Deleted).Select(e => new Filter()
            {
                Id = e.PkDocumentTypeId,
                Name = e.DocumentTypeTexts.FirstOrDefault(t => t.Language == model.Lang).Name
            
            }).Distinct().OrderBy(o => o.Name).ToListAsync();
        }
    }
}
