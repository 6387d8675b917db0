/*
 * Search endpoints open to anonymous callers. Five POST actions each pass a posted search model to
 * the matching organization, location, point of care, service or document service and return its
 * response unchanged. Nothing here reads the caller's identity or checks a permission. The service
 * interfaces and search models come from the Integrations namespaces, separate from those the
 * authenticated controllers use.
 */
using Torsavex.CES.API.Core.Domain.Models.Integrations;
using Torsavex.CES.API.Core.Services.Interfaces.Integrations;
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
    [Route("integration")]
    [AllowAnonymous]
    [ApiController]
    public class IntegrationController : ApiControllerBase
    {
        /// <summary>
        /// Five services, one per search endpoint, set in the constructor and never reassigned.
        /// </summary>
        private readonly IOrganizationService organizationService;
        private readonly ILocationService locationService;
        private readonly IServiceService serviceService;
        private readonly IPointOfCareService pointOfCareService;
        private readonly IDocumentService documentService;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="httpContextAccessor"></param>
        /// <param name="correlationContextAccessor"></param>
        /// <param name="organizationService"></param>
        /// <param name="locationService"></param>
        /// <param name="serviceService"></param>
        /// <param name="pointOfCareService"></param>
        /// <param name="documentService"></param>
        public IntegrationController(IHttpContextAccessor httpContextAccessor,
                                 ICorrelationContextAccessor correlationContextAccessor,
                                 IOrganizationService organizationService,
                                 ILocationService locationService,
                                 IServiceService serviceService,
                                 IPointOfCareService pointOfCareService,
                                 IDocumentService documentService) :
                                    base(httpContextAccessor, correlationContextAccessor)
        {
            this.organizationService = organizationService;
            this.locationService = locationService;
            this.serviceService = serviceService;
            this.pointOfCareService = pointOfCareService;
            this.documentService = documentService;
        }

        #region Methods / Endpoints

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("organizations")]
        public async Task<IActionResult> SearchOrganizationsAsync([FromBody] SearchOrganizationModel model)
        {
            // AllowAnonymous on the class lets this request reach the service without a token. The
            // model is passed exactly as it was bound from the body.
            return await organizationService.SearchAsync(model);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("locations")]
        public async Task<IActionResult> SearchLocationsAsync([FromBody] SearchLocationModel model)
        {
            // Location search is forwarded the same way, with no identity or permission step.
            return await locationService.SearchAsync(model);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("pointsofcare")]
        public async Task<IActionResult> SearchPointsOfCareAsync([FromBody] SearchPointOfCareModel model)
        {
            // Point of care search is forwarded unchanged to its service.
            return await pointOfCareService.SearchAsync(model);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("services")]
        public async Task<IActionResult> SearchServicesAsync([FromBody] SearchServiceModel model)
        {
            // Service search is forwarded unchanged to its service.
            return await serviceService.SearchAsync(model);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("documents")]
        public async Task<IActionResult> SearchDocumentsAsync([FromBody] SearchDocumentModel model)
        {
            // Documents are searched through the Integrations document service with a
            // SearchDocumentModel. This is not the DocumentSearchModel that the authenticated
            // document search uses.
            return await documentService.SearchAsync(model);
        }

        #endregion
    }
}
