/*
 * Contract for fetching an attachment described by an AttachmentGetModel, with the result returned
 * as a GenericApiResponse.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Attachments;

namespace Torsavex.CES.API.Core.Services.Interfaces.Attachments
{
    public interface IAttachmentService
    {
        Task<GenericApiResponse> GetAsync(AttachmentGetModel model);
    }
}
