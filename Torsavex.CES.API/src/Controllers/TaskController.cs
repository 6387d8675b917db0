/*
 * Exposes task endpoints under the "task" route: three GET card reads, three POST searches and a
 * POST lists action. Each card and search action passes its work to ITaskService and returns that
 * service's IActionResult unchanged. Each search action first writes the caller's inherited
 * UserIdentity into its bound model, and each card action passes UserIdentity directly. The lists
 * action does not use the task service; it calls ISettingsService and IOrganizationService and
 * merges their filter lists into one GenericApiResponse. The controller holds no state beyond the
 * three injected services.
 */
using CorrelationId.Abstractions;
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.Tasks;

namespace Torsavex.CES.API.Controllers
{
    /// <summary>
    /// The class route is joined with each method template, giving paths such as task/cards or
    /// task/search/endterms. AuthorizeAPIBearer on the class covers every action, and ApiController
    /// makes ASP.NET Core answer an invalid bound model with 400 before the action runs.
    /// </summary>
    [Route("task")]
    [AuthorizeAPIBearer]
    [ApiController]
    public class TaskController : ApiControllerBase
    {
        /// <summary>
        /// Handles all card and search requests; the controller adds no logic around its results.
        /// </summary>
        private readonly ITaskService taskService;
        /// <summary>
        /// Settings and organization services are used only by GetAuxListsAsync to build the filter
        /// lists.
        /// </summary>
        private readonly ISettingsService settingsService;
        private readonly IOrganizationService organizationService;

        /// <summary>
        /// The two accessors are handed to ApiControllerBase, and the three services are kept in
        /// readonly fields for the actions.
        /// </summary>
        public TaskController(IHttpContextAccessor httpContextAccessor, ICorrelationContextAccessor correlationContextAccessor, ITaskService taskService, ISettingsService settingsService, IOrganizationService organizationService) : base(httpContextAccessor, correlationContextAccessor)
        {
            this.taskService = taskService;
            this.settingsService = settingsService;
            this.organizationService = organizationService;
        }

        /// <summary>
        /// Serves GET task/cards. The same sixteen-entry permission list sits on every card and
        /// search action in this controller, so any change to access rules has to be repeated on
        /// each of them.
        /// </summary>
        [HttpGet("cards")]
        [HasPermission(PermissionsEnum.TASKSEARCH, PermissionsEnum.TASKVIEW, PermissionsEnum.TASKCREATE, PermissionsEnum.TASKS, PermissionsEnum.TASKMODIFY, PermissionsEnum.TASKDELETE,
                       PermissionsEnum.TASKASSOCIATIONSEARCH, PermissionsEnum.TASKASSOCIATIONVIEW, PermissionsEnum.TASKASSOCIATIONCREATE, PermissionsEnum.TASKASSOCIATIONMODIFY, PermissionsEnum.TASKASSOCIATIONDELETE,
                       PermissionsEnum.TASKENDTERMSEARCH, PermissionsEnum.TASKENDTERMVIEW, PermissionsEnum.TASKENDTERMCREATE, PermissionsEnum.TASKENDTERMMODIFY, PermissionsEnum.TASKENDTERMDELETE)]
        public async Task<IActionResult> GetCardsAsync()
        {
            // No request body is read; the service gets only the caller identity and builds the
            // whole IActionResult itself.
            return await taskService.GetCardsAsync(UserIdentity);
        }

        [HttpGet("cards/associations")]
        [HasPermission(PermissionsEnum.TASKSEARCH, PermissionsEnum.TASKVIEW, PermissionsEnum.TASKCREATE, PermissionsEnum.TASKS, PermissionsEnum.TASKMODIFY, PermissionsEnum.TASKDELETE,
                       PermissionsEnum.TASKASSOCIATIONSEARCH, PermissionsEnum.TASKASSOCIATIONVIEW, PermissionsEnum.TASKASSOCIATIONCREATE, PermissionsEnum.TASKASSOCIATIONMODIFY, PermissionsEnum.TASKASSOCIATIONDELETE,
                       PermissionsEnum.TASKENDTERMSEARCH, PermissionsEnum.TASKENDTERMVIEW, PermissionsEnum.TASKENDTERMCREATE, PermissionsEnum.TASKENDTERMMODIFY, PermissionsEnum.TASKENDTERMDELETE)]
        public async Task<IActionResult> GetCardsAssociationsAsync()
        {
            // Same shape as GetCardsAsync; only the service method differs.
            return await taskService.GetCardsAssociationsAsync(UserIdentity);
        }

        [HttpGet("cards/endterms")]
        [HasPermission(PermissionsEnum.TASKSEARCH, PermissionsEnum.TASKVIEW, PermissionsEnum.TASKCREATE, PermissionsEnum.TASKS, PermissionsEnum.TASKMODIFY, PermissionsEnum.TASKDELETE,
                       PermissionsEnum.TASKASSOCIATIONSEARCH, PermissionsEnum.TASKASSOCIATIONVIEW, PermissionsEnum.TASKASSOCIATIONCREATE, PermissionsEnum.TASKASSOCIATIONMODIFY, PermissionsEnum.TASKASSOCIATIONDELETE,
                       PermissionsEnum.TASKENDTERMSEARCH, PermissionsEnum.TASKENDTERMVIEW, PermissionsEnum.TASKENDTERMCREATE, PermissionsEnum.TASKENDTERMMODIFY, PermissionsEnum.TASKENDTERMDELETE)]
        public async Task<IActionResult> GetCardEndTermsAsync()
        {
            // Same shape as the other card reads, calling the end-term variant.
            return await taskService.GetCardEndTermsAsync(UserIdentity);
        }

        /// <summary>
        /// Uses POST so the search criteria can arrive as a JSON body bound to TaskSearchModel.
        /// </summary>
        [HttpPost("search")]
        [HasPermission(PermissionsEnum.TASKSEARCH, PermissionsEnum.TASKVIEW, PermissionsEnum.TASKCREATE, PermissionsEnum.TASKS, PermissionsEnum.TASKMODIFY, PermissionsEnum.TASKDELETE,
                       PermissionsEnum.TASKASSOCIATIONSEARCH, PermissionsEnum.TASKASSOCIATIONVIEW, PermissionsEnum.TASKASSOCIATIONCREATE, PermissionsEnum.TASKASSOCIATIONMODIFY, PermissionsEnum.TASKASSOCIATIONDELETE,
                       PermissionsEnum.TASKENDTERMSEARCH, PermissionsEnum.TASKENDTERMVIEW, PermissionsEnum.TASKENDTERMCREATE, PermissionsEnum.TASKENDTERMMODIFY, PermissionsEnum.TASKENDTERMDELETE)]
        public async Task<IActionResult> SearchAsync([FromBody] TaskSearchModel model)
        {
            // Overwrites any UserIdentity the client placed in the body, so the service receives
            // the authenticated caller and not a value taken from the JSON.
            model.UserIdentity = UserIdentity;

            return await taskService.SearchAsync(model);
        }

        [HttpPost("search/associations")]
        [HasPermission(PermissionsEnum.TASKSEARCH, PermissionsEnum.TASKVIEW, PermissionsEnum.TASKCREATE, PermissionsEnum.TASKS, PermissionsEnum.TASKMODIFY, PermissionsEnum.TASKDELETE,
                       PermissionsEnum.TASKASSOCIATIONSEARCH, PermissionsEnum.TASKASSOCIATIONVIEW, PermissionsEnum.TASKASSOCIATIONCREATE, PermissionsEnum.TASKASSOCIATIONMODIFY, PermissionsEnum.TASKASSOCIATIONDELETE,
                       PermissionsEnum.TASKENDTERMSEARCH, PermissionsEnum.TASKENDTERMVIEW, PermissionsEnum.TASKENDTERMCREATE, PermissionsEnum.TASKENDTERMMODIFY, PermissionsEnum.TASKENDTERMDELETE)]
        public async Task<IActionResult> SearchAssociationsAsync([FromBody] TaskSearchAssociationModel model)
        {
            // Same overwrite as in SearchAsync, applied to the association search model.
            model.UserIdentity = UserIdentity;

            return await taskService.SearchAssociationsAsync(model);
        }

        [HttpPost("search/endterms")]
        [HasPermission(PermissionsEnum.TASKSEARCH, PermissionsEnum.TASKVIEW, PermissionsEnum.TASKCREATE, PermissionsEnum.TASKS, PermissionsEnum.TASKMODIFY, PermissionsEnum.TASKDELETE,
                       PermissionsEnum.TASKASSOCIATIONSEARCH, PermissionsEnum.TASKASSOCIATIONVIEW, PermissionsEnum.TASKASSOCIATIONCREATE, PermissionsEnum.TASKASSOCIATIONMODIFY, PermissionsEnum.TASKASSOCIATIONDELETE,
                       PermissionsEnum.TASKENDTERMSEARCH, PermissionsEnum.TASKENDTERMVIEW, PermissionsEnum.TASKENDTERMCREATE, PermissionsEnum.TASKENDTERMMODIFY, PermissionsEnum.TASKENDTERMDELETE)]
        public async Task<IActionResult> SearchEndTermsAsync([FromBody] TaskSearchEndTermsModel model)
        {
            // Same overwrite again, applied to the end-term search model.
            model.UserIdentity = UserIdentity;

            return await taskService.SearchEndTermsAsync(model);
        }

        /// <summary>
        /// This permission list adds NONE in front of the sixteen task permissions used by the
        /// other actions in this controller.
        /// </summary>
        [HttpPost("lists")]
        [HasPermission(PermissionsEnum.NONE, PermissionsEnum.TASKSEARCH, PermissionsEnum.TASKVIEW, PermissionsEnum.TASKCREATE, PermissionsEnum.TASKS, PermissionsEnum.TASKMODIFY, PermissionsEnum.TASKDELETE,
                       PermissionsEnum.TASKASSOCIATIONSEARCH, PermissionsEnum.TASKASSOCIATIONVIEW, PermissionsEnum.TASKASSOCIATIONCREATE, PermissionsEnum.TASKASSOCIATIONMODIFY, PermissionsEnum.TASKASSOCIATIONDELETE,
                       PermissionsEnum.TASKENDTERMSEARCH, PermissionsEnum.TASKENDTERMVIEW, PermissionsEnum.TASKENDTERMCREATE, PermissionsEnum.TASKENDTERMMODIFY, PermissionsEnum.TASKENDTERMDELETE)]
        public async Task<IActionResult> GetAuxListsAsync([FromBody] ListModel model)
        {
            // The three lookups run one after another, each awaited before the next starts. Unlike
            // the search actions, nothing from the caller identity is added to the model before it
            // is passed on.
            List<Filter> stateTypeList = await settingsService.GetRecordStatesListAsync(model);
            List<Filter> objectTypeList = await settingsService.ObjectTypeListAsync(model);
            List<Filter> organizationList = await organizationService.GetListAsync(model);

            // The anonymous object's property names come from the local variables, so renaming
            // stateTypeList, objectTypeList or organizationList changes the keys that clients read
            // from Data. The status is SUCCESS whenever all three awaits finish without throwing.
            return new GenericApiResponse(ErrorCodes.SUCCESS)
            {
                Data = new
                {
                    stateTypeList,
                    objectTypeList,
                    organizationList,
                }
            };
        }
    }
}
