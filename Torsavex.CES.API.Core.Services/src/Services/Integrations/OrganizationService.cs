/*
 * Searches approved, active, not deleted organizations for integration callers and returns one
 * page, with texts in the requested language. SearchAsync settles the language and sort field,
 * then gives PagingModel.ExecuteAsync a callback that sets QueryAsync to the filtered, projected
 * and sorted query, and returns the paging object wrapped in GenericApiResponse.
 */
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Integrations;
using Torsavex.CES.API.Core.Services.Interfaces.Integrations;

namespace Torsavex.CES.API.Core.Services.Services.Integrations;

/// <summary>
/// Read-only search over the published organizations, returning one page of results.
/// </summary>
public class OrganizationService : IOrganizationService
{
    private readonly IOrganizationRepository organizationRepository;

    public OrganizationService(IOrganizationRepository organizationRepository)
    {
        this.organizationRepository = organizationRepository;
    }

    public async Task<GenericApiResponse> SearchAsync(SearchOrganizationModel model)
    {
        // Enum.IsDefined on a string compares member names case-sensitively, so any Lang that is
        // not exactly a LanguagesEnum name becomes "pt" before the text lookups use it.
        if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang))
            model.Lang = "pt";

        // With no SortBy, rows are ordered by Code; the same name goes to PagingModel and to the
        // string OrderBy at the end of the query.
        if (string.IsNullOrEmpty(model.SortBy))
            model.SortBy = nameof(SearchOrganizationResultModel.Code);

        var paging = new PagingModel<SearchOrganizationResultModel>(model.PageNumber, model.PageSize, model.SortBy);

        await paging.ExecuteAsync(async () =>
        {
            var query = organizationRepository.Select()
                .Where(x => x.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved && !x.Deleted && x.Active);

            // Filtering on the id alone keeps every version of that organization that passes the
            // state checks, so one id can still give several rows.
            if (model.Id != null)
                query = query.Where(o => o.PkOrganizationId == model.Id);

            // Public reads OrganizationActive, a flag separate from Active, which only filters;
            // type and parent names stay null when the organization has no type or parent.
            paging.QueryAsync = query.Select(o => new SearchOrganizationResultModel
            {
                OrganizationId = o.PkOrganizationId,
                OrganizationVersion = o.PkOrganizationVersion,
                Code = o.Code,
                Name = o.OrganizationTexts.FirstOrDefault(t => t.Language == model.Lang).Name,
                Abbreviation = o.OrganizationTexts.FirstOrDefault(t => t.Language == model.Lang).Abreviation,
                Nipc = o.Nipc,
                OrganizationTypeId = o.FkOrganizationTypeId,
                OrganizationType = o.FkOrganizationType != null ? o.FkOrganizationType.OrganizationTypeTexts.FirstOrDefault(t => t.Language == model.Lang).Name : null,
                ParentId = o.FkOrganizationParentId,
                ParentVersion = o.FkOrganizationParentVersion,
                Parent = o.FkOrganizationParent != null ? o.FkOrganizationParent.OrganizationTexts.FirstOrDefault(t => t.Language == model.Lang).Name : null,
                Public = o.OrganizationActive,
                StartDate = o.StartDate,
                EndDate = o.EndDate,
                ApprovedDate = o.ApprovedDate
            }).OrderBy(model.SortBy);
        });

        return new GenericApiResponse(paging);
    }
}
