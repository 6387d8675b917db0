/*
 * Searches locations that are approved, active and not deleted, applies optional filters, and
 * returns the results paged and sorted in a generic API response, with text fields in the
 * requested language. SearchAsync first normalizes the language and sort key on the incoming
 * model. It then gives PagingModel a delegate that builds the filtered, projected and ordered
 * query and stores it in QueryAsync, and finally wraps the paging object in the response.
 */
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.Locations;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Integrations;
using Torsavex.CES.API.Core.Services.Interfaces.Integrations;
using LinqKit;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Services.Integrations;

public class LocationService : ILocationService
{
    private readonly ILocationRepository locationRepository;

    public LocationService(ILocationRepository locationRepository)
    {
        this.locationRepository = locationRepository;
    }

    public async Task<GenericApiResponse> SearchAsync(SearchLocationModel model)
    {
        // Enum.IsDefined with a string matches the enum's member names exactly, including case.
        // Any other value becomes "pt", and the model is changed in place so the projection below
        // uses the normalized language.
        if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang))
            model.Lang = "pt";

        // With no sort key given, results are ordered by the Code column.
        if (string.IsNullOrEmpty(model.SortBy))
            model.SortBy = nameof(SearchLocationResultModel.Code);

        var paging = new PagingModel<SearchLocationResultModel>(model.PageNumber, model.PageSize, model.SortBy);

        // The delegate only builds the query and assigns it to paging.QueryAsync; when and how it
        // runs is up to PagingModel.
        await paging.ExecuteAsync(async () =>
        {
            var query = locationRepository.Select()
                .Include(x => x.FkOrganizationParent)
                .Include(x => x.FkRecordStateType).ThenInclude(x => x.RecordStateTypeTexts)
                .Include(x => x.FkLocationType).ThenInclude(x => x.LocationTypeTexts)
                .Include(x => x.LocationsOrganizations).ThenInclude(x => x.FkOrganizationParent).ThenInclude(x => x.OrganizationTexts)
                .Include(x => x.LocationTexts)
                .Where(x => x.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved
                && !x.Deleted && x.Active);

            // A null filter value adds no condition. Public is compared with LocationActive, not
            // with the Active flag already required above.
            if (model.Public != null)
                query = query.Where(o => o.LocationActive == model.Public);
            if (model.Id != null)
                query = query.Where(o => o.PkLocationId == model.Id);
            if (model.OrganizationId != null)
                query = query.Where(o => o.FkOrganizationParentId == model.OrganizationId);

            // Each translated name takes the first text row whose Language equals model.Lang. Type
            // and organization names are null when the linked entity is missing.
            paging.QueryAsync = query.Select(o => new SearchLocationResultModel
            {
                LocationId = o.PkLocationId,
                LocationVersion = o.PkLocationVersion,
                Code = o.Code,
                LocationTypeId = o.FkLocationTypeId,
                LocationType = o.FkLocationType != null ? o.FkLocationType.LocationTypeTexts.FirstOrDefault(t => t.Language == model.Lang)!.Name : null,
                Location = o.LocationTexts.FirstOrDefault(t => t.Language == model.Lang)!.Name,
                Abbreviation = o.LocationTexts.FirstOrDefault(t => t.Language == model.Lang)!.Abreviation,
                OrganizationId = o.FkOrganizationParentId,
                OrganizationVersion = o.FkOrganizationParentVersion,
                Organization = o.FkOrganizationParent != null ? o.FkOrganizationParent.OrganizationTexts.FirstOrDefault(t => t.Language == model.Lang)!.Name : null,
                Address = o.Address,
                ZipCode = o.ZipCode,
                IslandId = o.FkIslandId,
                Island = o.FkIsland != null ? o.FkIsland.Name : null,
                CountyId = o.FkCountyId,
                County = o.FkCounty != null ? o.FkCounty.Name : null,
                ParishId = o.FkParishId,
                Parish = o.FkParish != null ? o.FkParish.Name : null,
                Public = o.LocationActive,
                StartDate = o.StartDate,
                EndDate = o.EndDate,
                ApprovedDate = o.ApprovedDate
            }).OrderBy(model.SortBy);
        });

        // The response carries the paging object itself, not only the projected rows.
        return new GenericApiResponse(paging);
    }
}
