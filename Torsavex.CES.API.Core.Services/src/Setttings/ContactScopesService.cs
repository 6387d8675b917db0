/*
 * Manages contact scopes and their per-language texts through one repository: paged search,
 * fetching one scope, creating, updating texts, soft deletion and an id/name list for filters.
 * Search, get, update and delete match only rows that are active and not deleted, while the list
 * drops only deleted rows. Create, update and delete stamp the acting user's id from the request
 * model. Every method except the list wraps its result in a GenericApiResponse carrying an error
 * code.
 */
using Torsavex.CES.API.Core.Data.Interfaces.Contacts;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Settings.ContactScopes;
using Torsavex.CES.API.Core.Domain.Models.Lists;

using Microsoft.EntityFrameworkCore;


namespace Torsavex.CES.API.Core.Services.Setttings;

public class ContactScopesService : Interfaces.Settings.IContactScopesService
{
    private readonly IContactScopeRepository contactScopeRepository;

    public ContactScopesService(IContactScopeRepository contactScopeRepository)
    {
        this.contactScopeRepository = contactScopeRepository;
    }

    public async Task<GenericApiResponse> SearchAsync(ContactScopeSearchModel model)
    {

        string sortBy = model.SortBy;
        // With a null or empty sort, results come newest id first. The sort string is applied
        // after the projection, so it names ContactScopeResultModel properties such as
        // ContactScopeId, not entity columns.
        if (string.IsNullOrEmpty(model.SortBy))
        {
            sortBy = "ContactScopeId desc";
        }
        var paging = new PagingModel<ContactScopeResultModel>(model.PageNumber, model.PageSize);

        // The callback only composes the query and assigns it to paging.QueryAsync. No rows are
        // read inside it.
        await paging.ExecuteAsync(async () =>
        {
            var query = contactScopeRepository.Select()
                                  .Include(x => x.ContactScopeTexts)
                                  .Where(x => !x.Deleted && x.Active);

            // An empty id list counts as no filter rather than as one that matches nothing.
            if (model.ContactScopeIds != null && model.ContactScopeIds.Any())
            {
                query = query.Where(e => model.ContactScopeIds.Contains(e.PkContactScopeId));
            }
            if (!string.IsNullOrEmpty(model.Name))
            {
                // The name is matched as a substring, and only against the text in the caller's
                // language. A scope with no text in that language never matches.
                query = query.Where(o => o.ContactScopeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, "%" + model.Name + "%")));
            }

            // Name and Description come from the text in the caller's language. A scope without
            // that text still appears, with both values null in the translated query.
            paging.QueryAsync = query
                                  .AsQueryable()
                                  .Select(e => new ContactScopeResultModel
                                  {
                                      ContactScopeId = e.PkContactScopeId,
                                      Name = e.ContactScopeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name,
                                      Description = e.ContactScopeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Description
                                  })
                                  .OrderBy(sortBy);

        });


        return new GenericApiResponse
        {
            Code = ErrorCodes.Success,
            Description = string.Empty,
            Data = paging
        };
    }

    public async Task<GenericApiResponse> GetAsync(ContactScopeGetModel model)
    {
       // Unlike search, the result carries texts for all languages.
       var contactScope= await contactScopeRepository.Select().Include(x=>x.ContactScopeTexts).FirstOrDefaultAsync(x=>x.PkContactScopeId==model.ContactScopeId && !x.Deleted && x.Active);
        if (contactScope == null)
        {
            return new GenericApiResponse(ErrorCodes.ContactScopeNotFound);
        }
        return new GenericApiResponse(ErrorCodes.Success)
        {
            Data = new ContactScopeGetResultModel
            {
              ContactScopeId=contactScope.PkContactScopeId,
              Texts=contactScope.ContactScopeTexts.Select(t=> new ContactScopeTextModel
              {
                  Name = t.Name,
                  Description = t.Description,
                  Language = t.Language
              }).ToList()
            }
        };
    }

    public async Task<GenericApiResponse> CreateAsync(ContactScopeCreateModel model)
    {

        // The entity's own Name comes from the first submitted text, before any language check.
        // With an empty Texts list, FirstOrDefault returns null and reading Name throws.
        var contactScope = new Data.Entities.Contacts.ContactScope
        {
            Name = model.Texts.FirstOrDefault().Name,

        };
        // Texts whose Language is not a defined LanguagesEnum value are dropped. The entity Name
        // may therefore come from a text that is never stored.
        contactScope.ContactScopeTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language)).Select(t => new Data.Entities.Contacts.ContactScopeText
        {
            Name = t.Name,
            Description = t.Description,
            Language = t.Language
        }).ToList();
        contactScope.FkCreatedBy = model.UserIdentity.Id;

        // PkContactScopeId is read after this call, so the response carries whatever key the add
        // produced.
        await contactScopeRepository.AddAsync(contactScope,true);

        return new GenericApiResponse(ErrorCodes.Success)
        {
            Data = contactScope.PkContactScopeId
        };
    }

    public async Task<GenericApiResponse> UpdateAsync(ContactScopeUpdateModel model)
    {
        var contactScope = await contactScopeRepository.Get().Include(x => x.ContactScopeTexts).FirstOrDefaultAsync(x => x.PkContactScopeId == model.ContactScopeId && !x.Deleted && x.Active);
        if (contactScope == null)
        {
            return new GenericApiResponse(ErrorCodes.ContactScopeNotFound);
        }

        // Texts are upserted by language: an existing text for that language is overwritten and a
        // missing one is added. Languages left out of the request stay unchanged, and unlike
        // create there is no enum check. If the request holds two texts for the same language, the
        // second finds the text the first added, so the later values win.
        foreach (var text in model.Texts)
        {
            var textUpdate = contactScope.ContactScopeTexts.FirstOrDefault(t => t.Language == text.Language);
            if (textUpdate == null)
            {
                textUpdate = new Data.Entities.Contacts.ContactScopeText
                {
                    Language = text.Language
                };
                contactScope.ContactScopeTexts.Add(textUpdate);
            }
            textUpdate.Name = text.Name;
            textUpdate.Description = text.Description;
        }

        // DateTime.Now is the server's local time.
        contactScope.Updated = DateTime.Now;
        contactScope.FkUpdatedBy = model.UserIdentity.Id;

        await contactScopeRepository.UpdateAsync(contactScope);
        return GenericApiResponse.Ok;
    }

    public async Task<GenericApiResponse> DeleteAsync(ContactScopeDeleteModel model)
    {

        var contactScope = await contactScopeRepository.FirstOrDefaultAsync(x => x.PkContactScopeId == model.ContactScopeId && !x.Deleted && x.Active);
        if (contactScope == null)
        {
            return new GenericApiResponse(ErrorCodes.ContactScopeNotFound);
        }
        // This is a soft delete: the row stays, and the Deleted flag hides it from the other
        // lookups. A second delete of the same id therefore returns ContactScopeNotFound.
        contactScope.Deleted = true;
        contactScope.Updated = DateTime.Now;
        contactScope.FkUpdatedBy = model.UserIdentity.Id;

        await contactScopeRepository.UpdateAsync(contactScope);
        return GenericApiResponse.Ok;
    }

    public async Task<List<Filter>> GetListAsync(ListModel model)
    {
        // Inactive scopes are listed too. The name uses model.Lang rather than the user identity,
        // and it is null when no text exists in that language.
        return await contactScopeRepository.Select().Include(x => x.ContactScopeTexts)
            .Where(o => !o.Deleted)
            .Select(e => new Filter
            {
                Id = e.PkContactScopeId,
                Name = e.ContactScopeTexts.FirstOrDefault(t => t.Language == model.Lang).Name
            })
            .Distinct()
            .OrderBy(o => o.Name)
            .ToListAsync();
    }
}
