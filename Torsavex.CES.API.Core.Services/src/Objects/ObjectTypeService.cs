/*
 * Serves object types to API callers. It reads one type with its localized texts and optional
 * icon, updates or removes that icon, and lists all types with a name in one language. Each method
 * queries through the injected repository and wraps its outcome in a GenericApiResponse. An
 * unknown type id yields an error code instead of data. Icons travel as base64 strings in the
 * models and are stored as bytes on an Attachment entity.
 */
using Torsavex.CES.API.Core.Data.Entities.Attachments;
using Torsavex.CES.API.Core.Data.Interfaces.Objects;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Domain.Models.Objects;
using Torsavex.CES.API.Core.Services.Interfaces.Objects;
using LinqKit;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Objects;

public class ObjectTypeService : IObjectTypeService
{
    private readonly IObjectTypeRepository objectTypeRepository;
    public ObjectTypeService(IObjectTypeRepository objectTypeRepository)
    {
        this.objectTypeRepository = objectTypeRepository;
    }

    public async Task<GenericApiResponse> GetAsync(ObjectTypeGetModel model)
    {
        // The texts and the icon are included in the query so the mapping below can read them
        // without further loading.
        var objectType = await objectTypeRepository.Select().Include(x => x.ObjectTypeTexts).Include(x => x.FkIconAttachment).FirstOrDefaultAsync(x => x.PkObjectTypeId == model.ObjectTypeId);
        if (objectType == null) return new GenericApiResponse(ErrorCodes.ObjectTypeNotExistsInDatabase);

        var result = new GenericApiResponse()
        {
            Data = new ObjectTypeResultModel
            {
                Id = objectType.PkObjectTypeId,
                Texts = objectType.ObjectTypeTexts?.Select(t => new TextModel { Name = t.Name, Description = t.Description, Language = t.Language }),
                Icon = objectType.FkIconAttachment is not null ? new AttachmentModel
                {
                    Id = objectType.FkIconAttachment.PkAttachmentId,
                    Name = objectType.FkIconAttachment.Name,
                    Mime = objectType.FkIconAttachment.Mime,
                    Size = objectType.FkIconAttachment.Size,
                    Data = Convert.ToBase64String(objectType.FkIconAttachment.Data)
                } : null
            },
        };
        return result;
    }

    public async Task<GenericApiResponse> UpdateAsync(ObjectTypeUpdateModel model)
    {
        // This loads through Get() rather than Select() and includes the current icon. The changed
        // entity is then passed back to the repository's UpdateAsync.
        var objectTypeEntity = await objectTypeRepository.Get().Include(x => x.FkIconAttachment).FirstOrDefaultAsync(x => x.PkObjectTypeId == model.ObjectTypeId);
        if (objectTypeEntity == null) return new GenericApiResponse(ErrorCodes.ObjectTypeNotExistsInDatabase);

        // A missing icon, or one whose Data is null or empty, counts as removal. Any non-empty
        // Data creates or replaces the icon.
        if (!string.IsNullOrEmpty(model.Icon?.Data))
        {
            // icon create or update
            if (objectTypeEntity.FkIconAttachment is null)
            {
                // Size.Value throws when Size is null, so callers must send a size together with
                // the data. After this branch, the comparison below sees the same name and size
                // and skips the copy.
                objectTypeEntity.FkIconAttachment = new Attachment
                {
                    Name = model.Icon.Name,
                    Mime = model.Icon.Mime,
                    Size = model.Icon.Size.Value,
                    Data = Convert.FromBase64String(model.Icon.Data),
                    Created = DateTime.Now,
                    FkCreatedBy = model.UserIdentity.Id,
                };
            }

            // An existing icon is overwritten only when the name differs ignoring case, or when
            // the size differs. For example, "Logo.png" at 2048 bytes against a stored "logo.png"
            // at 2048 keeps the stored bytes.
            if (model.Icon.Name.ToLower() != objectTypeEntity.FkIconAttachment.Name.ToLower() || model.Icon.Size != objectTypeEntity.FkIconAttachment.Size)
            {
                objectTypeEntity.FkIconAttachment.Name = model.Icon.Name;
                objectTypeEntity.FkIconAttachment.Mime = model.Icon.Mime;
                objectTypeEntity.FkIconAttachment.Size = model.Icon.Size.Value;
                objectTypeEntity.FkIconAttachment.Data = Convert.FromBase64String(model.Icon.Data);
                objectTypeEntity.FkIconAttachment.Updated = DateTime.Now;
                objectTypeEntity.FkIconAttachment.FkUpdatedBy = model.UserIdentity.Id;
            }
        }
        else
        {
            // remove icon
            objectTypeEntity.FkIconAttachmentId = null;
        }

        // The audit fields are stamped on every successful update, including icon removal.
        objectTypeEntity.Updated = DateTime.Now;
        objectTypeEntity.FkUpdatedBy = model.UserIdentity.Id;
        await objectTypeRepository.UpdateAsync(objectTypeEntity);

        return GenericApiResponse.Ok;
    }

    public async Task<GenericApiResponse> GetListAsync(string Lang)
    {
        // Lang must equal a LanguagesEnum member name. Otherwise the method returns null rather
        // than an error response.
        if (!Enum.IsDefined(typeof(LanguagesEnum), Lang))
            return null;

        var model = await objectTypeRepository.Select().Include(x => x.ObjectTypeTexts).Include(x => x.FkIconAttachment)
            .Select(e => new
            {
                Id = e.PkObjectTypeId,
                Name = e.ObjectTypeTexts.FirstOrDefault(t => t.Language == Lang).Name,
                Icon = e.FkIconAttachment != null ? new AttachmentModel()
                {
                    Id = e.FkIconAttachment.PkAttachmentId,
                    Name = e.FkIconAttachment.Name,
                    Mime = e.FkIconAttachment.Mime,
                    Size = e.FkIconAttachment.Size,
                    Data = Convert.ToBase64String(e.FkIconAttachment.Data)
                } : null
            }).Distinct().OrderBy(o => o.Name).ToListAsync();

        var result = new GenericApiResponse()
        {
            Data = model,
        };
        return result;
    }
}
