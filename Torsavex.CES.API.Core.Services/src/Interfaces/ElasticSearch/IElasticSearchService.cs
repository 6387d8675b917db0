/*
 * Contract for searching an Elasticsearch index, reading its filters, writing single entities to
 * it and running an import. CreateOrUpdateAsync has one overload each for organizations, services,
 * points of care, locations and documents, chosen at compile time by argument type.
 */
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.ElasticSearch;

namespace Torsavex.CES.API.Core.Services.Interfaces.ElasticSearch
{
    public interface IElasticSearchService
    {
        Task<GenericApiResponse> SearchAsync(ElasticSearchSearchModel model);
        Task<GenericApiResponse> GetFiltersAsync();
        Task CreateOrUpdateAsync(Organization organization);
        Task CreateOrUpdateAsync(Service service);
        /// <summary>
        /// The type is written with its full namespace because PointsOfCare is both the name of the
        /// imported namespace and the name of the entity type.
        /// </summary>
        Task CreateOrUpdateAsync(Data.Entities.PointsOfCare.PointsOfCare pointsOfCare);
        Task CreateOrUpdateAsync(Location location);
        Task CreateOrUpdateAsync(Document document);
        Task ImportAsync();
    }    
}
