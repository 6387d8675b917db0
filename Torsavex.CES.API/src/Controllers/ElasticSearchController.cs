/*
 * Exposes a search index over HTTP. Search and filter queries are open to anonymous callers:
 * search forwards the posted body and filters send nothing, each to the search service. A
 * bearer-protected import action starts the service's import.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models.ElasticSearch;
using Torsavex.CES.API.Core.Services.Interfaces.ElasticSearch;
using CorrelationId.Abstractions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Controllers
{
    /// <summary>
    /// 
    /// </summary>
    [Route("es")]
    [ApiController]
    public class ElasticSearchController : ApiControllerBase
    {
        private readonly IElasticSearchService elasticSearchService;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="httpContextAccessor"></param>
        /// <param name="correlationContextAccessor"></param>
        /// <param name="elasticSearchService"></param>
        public ElasticSearchController(IHttpContextAccessor httpContextAccessor,
                                 ICorrelationContextAccessor correlationContextAccessor,
                                 IElasticSearchService elasticSearchService) :
                                    base(httpContextAccessor, correlationContextAccessor)
        {
            this.elasticSearchService = elasticSearchService;
        }

        #region Methods / Endpoints

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("search")]
        [AllowAnonymous]
        public async Task<IActionResult> SearchAsync([FromBody] ElasticSearchSearchModel model)
        {
            // The posted model reaches the service unchanged. No identity is attached, since an
            // anonymous caller may have none.
            return await elasticSearchService.SearchAsync(model);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        [HttpGet("filters")]
        [AllowAnonymous]
        public async Task<IActionResult> FiltersAsync()
        {
            // Filters take no input. The service's response is returned as is.
            return await elasticSearchService.GetFiltersAsync();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        [HttpGet("import")]
        [AuthorizeAPIBearer]
        public async Task ImportAsync()
        {
            // The action returns a plain Task, so ASP.NET Core answers with an empty 200 once the
            // import call completes. An exception instead passes into the normal pipeline.
            await elasticSearchService.ImportAsync();
        }

        #endregion
    }
}
