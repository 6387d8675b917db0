/*
 * Handles search, detail, create, update, soft delete and a lookup list for legislation records,
 * each with per-language texts and an optional attached document, all through one repository.
 * Every operation except the lookup list filters to rows that are active and not deleted, so a
 * soft-deleted record no longer shows in search, get, update or delete. Search composes a query
 * and hands it to a paging model. Create and update decode a base64 document into bytes, and get
 * encodes it back.
 */
using Torsavex.CES.API.Core.Data.Entities.Attachments;
using Torsavex.CES.API.Core.Data.Entities.Legislations;
using Torsavex.CES.API.Core.Data.Interfaces.Legislations;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.Legislations;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using LinqKit;
using Microsoft.EntityFrameworkCore;


namespace Torsavex.CES.API.Core.Services.Setttings;

public class LegislationsService : ILegislationsService
{
    /// <summary>
    /// Select() feeds the read queries; UpdateAsync loads through Get() before saving.
    /// </summary>
    private readonly ILegislationRepository legislationRepository;

    public LegislationsService(ILegislationRepository legislationRepository)
    {
        this.legislationRepository = legislationRepository;
    }

    public async Task<GenericApiResponse> SearchAsync(LegislationSearchModel model)
    {
        var sortBy = model.SortBy;
        // A null or empty sort falls back to "LegislationId desc", newest id first. The string
        // goes to a string-based OrderBy on the projected result, so it must name a
        // LegislationResultModel property.
        if (string.IsNullOrEmpty(model.SortBy))
        {
            sortBy = nameof(LegislationResultModel.LegislationId) + " desc";
        }

        var paging = new PagingModel<LegislationResultModel>(model.PageNumber, model.PageSize);

        // The lambda only composes the query and assigns it to paging.QueryAsync; it makes no
        // database call itself.
        await paging.ExecuteAsync(async () =>
        {
            //construir el where segun los criterios de la consulta
            var query = legislationRepository
                .Select()
                .Include(x => x.LegislationTexts)
                .Where(x => !x.Deleted && x.Active);

            // A null or empty id list applies no id filter; otherwise only the listed ids are
            // returned.
            if (model.LegislationIds != null && model.LegislationIds.Any())
            {
                query = query.Where(e => model.LegislationIds.Contains(e.PkLegislationId));
            }

            if (!string.IsNullOrEmpty(model.Name))
            {
                // Matches the name as a substring in the caller's language only, e.g. Name "tax"
                // becomes the pattern "%tax%".
                query = query.Where(o => o.LegislationTexts.Any(e => e.Language == model.UserIdentity.Language && EF
                                         .Functions.Like(e.Name, $"%{model.Name}%")));
            }

            // Name and Description come from the text in the caller's language. With no name
            // filter, a record lacking that language still appears, with null Name and
            // Description.
            paging.QueryAsync = query
                .AsQueryable()
                .Select(e => new LegislationResultModel
                {
                    LegislationId = e.PkLegislationId,
                    Code = e.Code,
                    Url = e.Url,
                    Name = e.LegislationTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name,
                    Description = e.LegislationTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Description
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

    public async Task<GenericApiResponse> GetAsync(LegislationGetModel model)
    {
        // Returns EntityNotFound alike for a missing, inactive or soft-deleted id.
        var entity = await legislationRepository
            .Select()
            .Include(x => x.LegislationTexts)
            .Include(x => x.ServicesLegislations)
            .Include(x => x.FkDocumentAttachment)
            .FirstOrDefaultAsync(x => x.PkLegislationId == model.LegislationId && !x.Deleted && x.Active);


        if (entity == null)
        {
            return new GenericApiResponse(ErrorCodes.EntityNotFound);
        }

        // Unlike search, Texts carries every language, and the document bytes go out as a base64
        // string.
        var result = new GenericApiResponse(ErrorCodes.Ok)
        {
            Data = new LegislationGetResultModel()
            {
                LegislationId = entity.PkLegislationId,
                Code = entity.Code,
                Url = entity.Url,
                Texts = entity.LegislationTexts.Select(t => new LegislationTextModel()
                {
                    Name = t.Name,
                    Description = t.Description,
                    Language = t.Language
                }),
                Document = entity.FkDocumentAttachment != null ? new AttachmentModel()
                {
                    Name = entity.FkDocumentAttachment?.Name,
                    Mime = entity.FkDocumentAttachment?.Mime,
                    Size = entity.FkDocumentAttachment?.Size,
                    Data = Convert.ToBase64String(entity.FkDocumentAttachment?.Data)
                } : null
            }
        };
    

        return result;
    }

    public async Task<GenericApiResponse> CreateAsync(LegislationCreateModel model)
    {
        // Name is copied from the first text before the language filter runs, so an empty Texts
        // list throws NullReferenceException. Texts whose language is not defined in LanguagesEnum
        // are dropped from LegislationTexts.
        var legislation = new Legislation
        {
            Code = model.Code,
            Url = model.Url,
            Name = model.Texts.FirstOrDefault().Name,
            LegislationTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language))
                .Select(t => new LegislationText()
                {
                    Name = t.Name,
                    Description = t.Description,
                    Language = t.Language
                }).ToList(),
            FkCreatedBy = model.UserIdentity.Id
        };
        // Size.Value throws InvalidOperationException when a document has no size, and
        // FromBase64String throws FormatException on malformed data.
        legislation.FkDocumentAttachment = model.Document != null ? new Attachment()
        {
            Name = model.Document.Name,
            Mime = model.Document.Mime,
            Size = model.Document.Size.Value,
            Data = Convert.FromBase64String(model.Document.Data),
            FkCreatedBy = model.UserIdentity.Id
        } : null;

        await legislationRepository.AddAsync(legislation);

        // Returns the id as it stands on the entity after AddAsync.
        var result = new GenericApiResponse(ErrorCodes.Ok)
        {
            Data = legislation.PkLegislationId
        };

        return result;
    }

    public async Task<GenericApiResponse> UpdateAsync(LegislationUpdateModel model)
    {
        var entity = await legislationRepository
            .Get()
            .Include(x => x.LegislationTexts)
            .Include(x => x.FkDocumentAttachment)
            .FirstOrDefaultAsync(e => e.PkLegislationId == model.LegislationId && !e.Deleted && e.Active);
        if (entity == null)
        {
            return new GenericApiResponse(ErrorCodes.EntityNotFound);
        }


        // Upserts by language: an existing text is overwritten and a missing one is added.
        // Languages absent from the request are kept, and unlike create, no LanguagesEnum check is
        // made here.
        foreach (var text in model.Texts)
        {
            var t = entity.LegislationTexts.FirstOrDefault(t => t.Language == text.Language);
            if (t == null)
            {
                t = new LegislationText
                {
                    Language = text.Language
                };
                entity.LegislationTexts.Add(t);
            }

            t.Name = text.Name;
            t.Description = text.Description;
        }

        // Any supplied document creates a new Attachment even if it is unchanged; a null document
        // detaches the current one.
        entity.FkDocumentAttachment = model.Document != null ? new Attachment()
        {
            Name = model.Document.Name,
            Mime = model.Document.Mime,
            Size = model.Document.Size.Value,
            Data = Convert.FromBase64String(model.Document.Data),
            FkCreatedBy = model.UserIdentity.Id
        } : null;

        entity.Code = model.Code;
        entity.Url = model.Url;
        // Stamped with local time.
        entity.Updated = DateTime.Now;
        entity.FkUpdatedBy = model.UserIdentity.Id;


        await legislationRepository.UpdateAsync(entity);

        return GenericApiResponse.Ok;
    }

    public async Task<GenericApiResponse> DeleteAsync(LegislationDeleteModel model)
    {
        var entity = await legislationRepository.FirstOrDefaultAsync(e => e.PkLegislationId == model.LegislationId && !e.Deleted && e.Active);
        if (entity == null)
        {
            return new GenericApiResponse(ErrorCodes.EntityNotFound);
        }

        // Soft delete: the row stays and is only flagged, so a second delete of the same id
        // returns EntityNotFound.
        entity.Deleted = true;
        entity.Updated = DateTime.Now;
        entity.FkUpdatedBy = model.UserIdentity.Id;

        await legislationRepository.UpdateAsync(entity);

        return GenericApiResponse.Ok;
    }

    public async Task<List<Filter>> GetListAsync(ListModel model)
    {
        // Lists inactive as well as active records, skipping only deleted ones, and names each in
        // model.Lang. A record with no text in that language gets a null Name. Distinct runs on
        // the id and name pairs before the alphabetical sort by name.
        return await legislationRepository.Select()
            .Include(x => x.LegislationTexts)
            .Where(o => !o.Deleted)
            .Select(e => new Filter
            { 
                Id = e.PkLegislationId,
                Name = e.LegislationTexts.FirstOrDefault(t => t.Language == model.Lang).Name
            })
            .Distinct()
            .OrderBy(o => o.Name)
            .ToListAsync();
    }
}
