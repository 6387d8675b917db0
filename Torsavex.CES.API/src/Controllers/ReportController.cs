/*
 * Exposes report endpoints that return organization and service counts, plus a lookup list. The
 * count actions stamp the caller's UserIdentity from the base controller onto the body model and
 * return the report service's GenericApiResponse unchanged. The lookup action reads from the
 * organization service and wraps the result in an OK response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Reports;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Torsavex.CES.API.Core.Services.Interfaces.Reports;
using CorrelationId.Abstractions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Torsavex.CES.API.Controllers
{
    /// <summary>
    /// The count actions carry no HasPermission attribute, so only the class-level bearer
    /// authorization guards them.
    /// </summary>
    [ApiController]
    [Route("report")]
    [AuthorizeAPIBearer()]
    public class ReportController : ApiControllerBase
    {
        private readonly IReportService reportService;
        private readonly IOrganizationService organizationService;

        public ReportController(IHttpContextAccessor httpContextAccessor, ICorrelationContextAccessor correlationContextAccessor,
            IReportService reportService, IOrganizationService organizationService) :
            base(httpContextAccessor, correlationContextAccessor)
        {
            this.reportService = reportService;
            this.organizationService = organizationService;
        }

        /// <summary>
        /// Gets the organization count : active, inactive and total
        /// </summary>
        [HttpPost("organization")]
        public async Task<IActionResult> OrganizationCountAsync([FromBody] ReportOrganizationCountModel model)
        {
            // This replaces any UserIdentity supplied in the body with the base controller's value
            // before the service computes counts.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await reportService.OrganizationCountAsync(model);

            return response;
        }

        /// <summary>
        /// Service category wise count: active and inactive
        /// </summary>
        [HttpPost("service")]
        public async Task<IActionResult> ServiceCountAsync([FromBody] ReportServiceCountModel model)
        {
            // The identity is stamped here just as for the organization count, and the service's
            // response is passed through untouched.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await reportService.ServiceCountAsync(model);

            return response;
        }

        /// <summary>
        /// Gets auxiliary lists of the reports
        /// </summary>
        [HttpPost("lists")]
        [HasPermission(new PermissionsEnum[] { PermissionsEnum.None })]
        public async Task<IActionResult> GetAuxListsAsync([FromBody] ListModel model)
        {
            // The ListModel is forwarded without a UserIdentity, and the organization service's
            // list is exposed under the name ListIds.
            List<Filter> ListIds = await organizationService.GetListAsync(model);
            // OK is returned regardless of how many entries the list holds.
            return new GenericApiResponse(ErrorCodes.OK)
            {
                Data = new
                {
                    ListIds
                }
            };
        }
    }
}
