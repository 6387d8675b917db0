/*
 * Exposes tree view operations under the "treeview" route: reading a node, updating a node or its
 * order, and listing object-type icons for a language. The node actions copy the caller's
 * UserIdentity into the bound model and then forward it to ITreeViewService. The icon action
 * passes only the route language to IObjectTypeService. Each action returns its service's
 * IActionResult unchanged.
 */
using CorrelationId.Abstractions;
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models.TreeView;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Services.Interfaces.TreeView;
using Torsavex.CES.API.Core.Services.Interfaces.Objects;

namespace Torsavex.CES.API.Controllers
{
    /// <summary>
    /// Only update and updateOrder carry a permission check; the other tree actions rely on the class-level
    /// bearer check alone.
    /// </summary>
    [Route("treeview")]
    [AuthorizeAPIBearer]
    [ApiController]
    public class TreeViewController : ApiControllerBase
    {
        /// <summary>
        /// Handles reading, updating and reordering nodes; the controller adds no logic around its
        /// results.
        /// </summary>
        private readonly ITreeViewService treeViewService;
        /// <summary>
        /// Used only by the icons action.
        /// </summary>
        private readonly IObjectTypeService objectTypesService;

        public TreeViewController(IHttpContextAccessor httpContextAccessor, ICorrelationContextAccessor correlationContextAccessor,
                                  ITreeViewService treeViewService, IObjectTypeService objectTypesService) : base(httpContextAccessor, correlationContextAccessor)
        {
            this.treeViewService = treeViewService;
            this.objectTypesService = objectTypesService;
        }

        /// <summary>
        /// Uses POST for a read so the node selector can be sent as a JSON body.
        /// </summary>
        [HttpPost("get")]
        public async Task<IActionResult> GetNodeAsync([FromBody] TreeViewNodeGetModel model)
        {
            // Replaces any identity sent by the client, so the service works with the
            // authenticated caller.
            model.UserIdentity = UserIdentity;

            return await treeViewService.GetAsync(model);
        }

        [HttpPut("update")]
        [HasPermission(PermissionsEnum.TREEVIEWMODIFY)]
        public async Task<IActionResult> UpdateNodeAsync([FromBody] TreeViewNodeUpdateModel model)
        {
            // Same identity overwrite as in GetNodeAsync, done before the update is forwarded.
            model.UserIdentity = UserIdentity;

            return await treeViewService.UpdateAsync(model);
        }

        /// <summary>
        /// Lang is taken from the path; for example, GET treeview/icons/en passes "en". This action
        /// attaches no caller identity to what it sends to the service.
        /// </summary>
        [HttpGet("icons/{Lang}")]
        public async Task<IActionResult> GetObjectTypeAsync([FromRoute] string Lang)
        {
            return await objectTypesService.GetListAsync(Lang);
        }

        /// <summary>
        /// Reordering requires TREEVIEWMODIFY, as does the plain node update above.
        /// </summary>
        [HttpPut("updateOrder")]
        [HasPermission(PermissionsEnum.TREEVIEWMODIFY)]
        public async Task<IActionResult> UpdateNodeOrderAsync([FromBody] TreeViewNodeOrderUpdateModel model)
        {
            // Same identity overwrite, applied before the reorder is forwarded.
            model.UserIdentity = UserIdentity;

            return await treeViewService.UpdateOrderAsync(model);
        }
    }
}
