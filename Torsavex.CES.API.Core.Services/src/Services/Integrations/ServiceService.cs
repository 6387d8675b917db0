/*
 * Runs a paged search over services, returning only approved, active, non-deleted records with
 * their related texts resolved into the caller's language. SearchAsync normalizes the language and
 * sort key, then hands PagingModel a callback. The callback builds the filtered query and assigns
 * the projected, ordered query to paging.QueryAsync. The finished paging object is wrapped in a
 * GenericApiResponse, so the repository query is composed inside the callback rather than before
 * it.
 */
using System.Reflection;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Integrations;
using Torsavex.CES.API.Core.Domain.Models.Legislations;
using Torsavex.CES.API.Core.Domain.Models.Recipients;
using Torsavex.CES.API.Core.Domain.Models.Services;
using Torsavex.CES.API.Core.Services.Interfaces.Integrations;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Services.Integrations
{
    /// <summary>
    /// Read-only service search backed by a single repository, holding no state besides that
    /// dependency.
    /// </summary>
    public class ServiceService : IServiceService
    {
        private readonly IServiceRepository serviceRepository;

        public ServiceService(IServiceRepository serviceRepository)
        {
            this.serviceRepository = serviceRepository;
        }

        /// <summary>
        /// Filters the base query by at most one service key and at most one organization key, then
        /// projects each row into SearchServiceResultModel.
        /// </summary>
        public async Task<GenericApiResponse> SearchAsync(SearchServiceModel model)
        {
            // A language that is not the name of a LanguagesEnum member falls back to "pt", so
            // every text lookup below compares against a known language.
            model.Lang = Enum.IsDefined(typeof(LanguagesEnum), model.Lang) ? model.Lang : "pt";
            // With no sort key supplied, results are ordered by Code; the same value is passed to
            // PagingModel and to the final OrderBy.
            model.SortBy = string.IsNullOrEmpty(model.SortBy) ? "Code" : model.SortBy;

            var paging = new PagingModel<SearchServiceResultModel>(model.PageNumber, model.PageSize, model.SortBy);
            // The query is built inside this callback and published through paging.QueryAsync, so
            // filters must be applied before that assignment.
            await paging.ExecuteAsync(async () =>
            {
                // The base filter keeps only rows where ServiceActive and Active are true, Deleted
                // is false, and the record state is Approved.
                var queryable = serviceRepository.Select()
                    .Include(x => x.FkOrganizationParent)
                        .ThenInclude(x => x.OrganizationTexts)
                    .Include(x => x.FkRecordStateType)
                        .ThenInclude(x => x.RecordStateTypeTexts)
                    .Include(x => x.FkServiceType)
                        .ThenInclude(x => x.ServiceTypeTexts)
                    .Include(x => x.FkServiceCategory)
                        .ThenInclude(x => x.ServiceCategoryTexts)
                    .Include(x => x.FkBusinessEvent)
                        .ThenInclude(x => x.BusinessEventTexts)
                    .Include(x => x.FkLifeEvent)
                        .ThenInclude(x => x.LifeEventTexts)
                    .Include(x => x.ServicesOrganizations)
                        .ThenInclude(x => x.FkOrganizationParent)
                            .ThenInclude(x => x.OrganizationTexts)
                    .Include(x => x.ServiceTexts)
                    .Where(x => x.ServiceActive)
                    .Where(x => x.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                    .Where(x => !x.Deleted && x.Active);

                // Id takes precedence over Code, so with Id=3 and Code="X" only the Id filter
                // applies and Code is ignored.
                if (model.Id != null)
                {
                    queryable = queryable.Where(o => o.PkServiceId == model.Id);
                }
                else if (!string.IsNullOrEmpty(model.Code))
                {
                    queryable = queryable.Where(o => o.Code == model.Code);
                }

                // OrganizationId likewise outranks OrganizationCode; the code comparison also
                // requires a loaded parent organization, so services without one never match it.
                if (model.OrganizationId != null)
                {
                    queryable = queryable.Where(o => o.FkOrganizationParentId == model.OrganizationId);
                }
                else if (!string.IsNullOrEmpty(model.OrganizationCode))
                {
                    queryable = queryable.Where(o => (o.FkOrganizationParent != null && o.FkOrganizationParent.Code == model.OrganizationCode));
                }

                // Each text field takes the first ServiceTexts row whose Language equals the
                // normalized Lang, and lookups on related entities are guarded so a missing
                // relation yields null rather than a dereference.
                paging.QueryAsync = queryable.Select(o => new SearchServiceResultModel()
                {
                    ServiceId = o.PkServiceId,
                    ServiceVersion = o.PkServiceVersion,
                    Code = o.Code,
                    Name = o.ServiceTexts.FirstOrDefault(t => t.Language == model.Lang).Name,
                    Abbreviation = o.ServiceTexts.FirstOrDefault(t => t.Language == model.Lang).Abreviation,
                    Description = o.ServiceTexts.FirstOrDefault(t => t.Language == model.Lang).Description,
                    Comments = o.ServiceTexts.FirstOrDefault(t => t.Language == model.Lang).VersionComments,

                    ServiceTypeId = o.FkServiceTypeId,
                    ServiceType = o.FkServiceType != null
                                ? o.FkServiceType.ServiceTypeTexts.FirstOrDefault(t => t.Language == model.Lang).Name
                                : null,

                    ServiceCategoryId = o.FkServiceCategory != null ? (o.FkServiceCategory.FkServiceCategoryParentId ?? o.FkServiceCategoryId) : o.FkServiceCategoryId,
                    ServiceCategory = o.FkServiceCategory != null
                        ? o.FkServiceCategory.FkServiceCategoryParent != null
                            ? o.FkServiceCategory.FkServiceCategoryParent.ServiceCategoryTexts.FirstOrDefault(t => t.Language == model.Lang).Name
                            : o.FkServiceCategory.ServiceCategoryTexts.FirstOrDefault(t => t.Language == model.Lang).Name
                        : null,

                    ServiceSubCategoryId = o.FkServiceCategoryId,
                    ServiceSubCategory = (o.FkServiceCategory != null && o.FkServiceCategory.FkServiceCategoryParent != null)
                        ? o.FkServiceCategory.ServiceCategoryTexts.FirstOrDefault(t => t.Language == model.Lang).Name
                        : null,

                    EconomicActivity = o.FkEconomicActivity != null
                        ? o.FkEconomicActivity.EconomicActivityTexts.FirstOrDefault(t => t.Language == model.Lang).Designation
                        : null,

                    OrganizationId = o.FkOrganizationParentId,
                    OrganizationVersion = o.FkOrganizationParentVersion,
                    Organization = o.FkOrganizationParent != null ? o.FkOrganizationParent.OrganizationTexts.FirstOrDefault(t => t.Language == model.Lang).Name : null,
                    OrganizationCode = o.FkOrganizationParent != null ? o.FkOrganizationParent.Code : null,

                    ServiceInternal = o.ServiceInternal,

                    Virtual = o.ServiceVirtual != null
                        ? new ServiceVirtualModel()
                        {
                            Url = o.ServiceVirtual.Url,
                            ExternalSystemId = o.ServiceVirtual.ExternalSystemId,
                            CanExecutedByThirdParty = o.ServiceVirtual.CanExecutedByThirdParty
                        } : null,

                    StateSupport = o.ServiceSupport != null
                        ? new ServiceSupportModel()
                        {
                            Url = o.ServiceSupport.Url,
                            ExternalSystemId = o.ServiceSupport.ExternalSystemId
                        } : null,

                    StartDate = o.StartDate,
                    EndDate = o.EndDate,
                    ApprovedDate = o.ApprovedDate,

                    Contacts = o.Recipients.Any()
                        ? o.Recipients.Select(rec => new RecipientModel()
                        {
                            Name = rec.Name,
                            Description = rec.Description,
                            InformationLevel = rec.InformationLevel,
                            RecipientTypeId = rec.FkRecipientTypeId,
                            RecipientType = (rec.FkRecipientType != null && rec.FkRecipientType.RecipientTypeTexts != null)
                                               ? rec.FkRecipientType.RecipientTypeTexts.FirstOrDefault(t => t.Language == model.Lang).Name
                                               : null
                        })
                        : null,

                    Legislations = o.ServicesLegislations.Any()
                        ? o.ServicesLegislations.Select(sl => new LegislationModel()
                        {
                            Code = (sl.FkLegislation != null)
                                    ? sl.FkLegislation.Code
                                    : null,
                            Name = (sl.FkLegislation != null && sl.FkLegislation.LegislationTexts != null)
                                    ? sl.FkLegislation.LegislationTexts.FirstOrDefault(t => t.Language == model.Lang).Name
                                    : null
                        })
                        : null,

                    Generic1 = o.Generic1,
                    Generic2 = o.Generic2,
                    Generic3 = o.Generic3,
                })
                .OrderBy(model.SortBy);
            });

            // The response wraps the paging object itself, which by now has been run through
            // ExecuteAsync with the query assigned above.
            return new GenericApiResponse(paging);
        }
    }
}
