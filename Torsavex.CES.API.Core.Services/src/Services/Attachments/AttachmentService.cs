/*
 * Looks up a stored attachment by matching the request's id, name, MIME type and size together. It
 * returns the attachment with its bytes Base64-encoded inside a GenericApiResponse, or a
 * FileNotFound response when no row matches.
 */
using Torsavex.CES.API.Core.Data.Interfaces.Attachments;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Services.Interfaces.Attachments;
using Microsoft.EntityFrameworkCore;
using System;

namespace Torsavex.CES.API.Core.Services.Services.Attachments
{
    public class AttachmentService : IAttachmentService
    {
        private readonly IAttachmentRepository attachmentRepository;

        public AttachmentService(IAttachmentRepository attachmentRepository)
        {
            this.attachmentRepository = attachmentRepository;
        }

        public async Task<GenericApiResponse> GetAsync(AttachmentGetModel model)
        {
            // All four fields must match. A correct id sent with a stale name, MIME type or size
            // yields FileNotFound rather than the row.
            var attach = await attachmentRepository.Select()
                .FirstOrDefaultAsync(a => a.PkAttachmentId == model.Id &&
                                          a.Name == model.Name &&
                                          a.Mime == model.Mime &&
                                          a.Size == model.Size);

            if (attach == null)
            {
                return new GenericApiResponse(ErrorCodes.FileNotFound);
            }

            // The bytes are Base64-encoded so binary content travels as text in the response body;
            // for example, three bytes become four characters.
            return new GenericApiResponse(ErrorCodes.Succes)
            {
                Data = new AttachmentModel
                {
                    Id = attach.PkAttachmentId,
                    Name = attach.Name,
                    Mime = attach.Mime,
                    Size = attach.Size,
                    Data = Convert.ToBase64String(attach.Data)
                }
            };
        }
    }
}
