/*
 * Searches approved, active, not deleted points of care for integration callers and returns one
 * page, naming each one and its parent organization in the requested language. SearchAsync
 * normalizes language and sort, lets PagingModel.ExecuteAsync run a callback that sets QueryAsync
 * to the finished query, and returns the paging object inside GenericApiResponse.
 */
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Integrations;
using Torsavex.CES.API.Core.Services.Interfaces.Integrations;

namespace Torsavex.CES.API.Core.Services.Services.Integrations;

/// <summary>
/// Read-only search over the published points of care, returning one page of results.
/// </summary>
public class PointOfCareService : IPointOfCareService
{
    private readonly IPointOfCareRepository pointOfCareRepository;

    public PointOfCareService(IPointOfCareRepository pointOfCareRepository)
    {
        this.pointOfCareRepository = pointOfCareRepository;
    }

    public async Task<GenericApiResponse> SearchAsync(SearchPointOfCareModel model)
    {
        // Lang must match a LanguagesEnum member name exactly, case included; anything else is
        // replaced by "pt".
        if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang))
            model.Lang = "pt";

        if (string.IsNullOrEmpty(model.SortBy))
            model.SortBy = nameof(SearchPointOfCareResultModel.Code);

        var paging = new PagingModel<SearchPointOfCareResultModel>(model.PageNumber, model.PageSize, model.SortBy);

        await paging.ExecuteAsync(async () =>
        {
            var query = pointOfCareRepository.Select()
                .Where(x => x.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved && !x.Deleted && x.Active);

            // Only the id is matched, not the version, so several versions of one point of care
            // can come back together.
            if (model.Id != null)
                query = query.Where(o => o.PkPointOfCareId == model.Id);

            // The sort runs after the projection, so SortBy must name a
            // SearchPointOfCareResultModel property such as Name; the organization fields come
            // from the parent reference and stay null without one.
            paging.QueryAsync = query.Select(o => new SearchPointOfCareResultModel
            {
                PointOfCareId = o.PkPointOfCareId,
                PointOfCareVersion = o.PkPointOfCareVersion,
                Code = o.Code,
                Name = o.PointOfCareTexts.FirstOrDefault(t => t.Language == model.Lang).Name,
                Abbreviation = o.PointOfCareTexts.FirstOrDefault(t => t.Language == model.Lang).Abreviation,
                OrganizationId = o.FkOrganizationParentId,
                OrganizationVersion = o.FkOrganizationParentVersion,
                Organization = o.FkOrganizationParent != null ? o.FkOrganizationParent.OrganizationTexts.FirstOrDefault(t => t.Language == model.Lang).Name : null,
                Public = o.PointOfCareActive,
                StartDate = o.StartDate,
                EndDate = o.EndDate,
                ApprovedDate = o.ApprovedDate
            }).OrderBy(model.SortBy);
        });

        return new GenericApiResponse(paging);
    }
}
