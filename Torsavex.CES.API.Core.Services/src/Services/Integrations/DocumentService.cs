/*
 * Returns one sorted page of approved, active, non-deleted documents, each flattened into a result
 * row with its texts in the requested language. The request's language and sort key are set to
 * defaults first. A query is then built with related entities included and optional filters added.
 * Inside the callback passed to the paging model's ExecuteAsync, that query is projected, ordered
 * and assigned to QueryAsync. The paging model is returned wrapped in a GenericApiResponse.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Entities;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Interfaces.Documents;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Integrations;
using Torsavex.CES.API.Core.Services.Interfaces.Integrations;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Services.Integrations
{
    public class DocumentService : IDocumentService
    {

        private readonly IDocumentRepository documentRepository;

        public DocumentService(IDocumentRepository documentRepository)
        {
            this.documentRepository = documentRepository;
        }

        public async Task<GenericApiResponse> SearchAsync(SearchDocumentModel model)
        {
            // Lang is a string, so Enum.IsDefined matches it against LanguagesEnum member names
            // exactly, case included; any value that is not a member name falls back to "pt".
            if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang))
            {
                model.Lang = "pt";
            }

            // Sorting is applied after the projection, so SortBy must name a
            // SearchDocumentResultModel property; "Code" is the default when none is given.
            if (string.IsNullOrEmpty(model.SortBy))
            {
                model.SortBy = "Code";
            }

            PagingModel<SearchDocumentResultModel> paging = new PagingModel<SearchDocumentResultModel>(model.PageNumber, model.PageSize, model.SortBy);
            await paging.ExecuteAsync(async () => {
                // Base filter: only documents in the Approved record state that are active and not
                // flagged deleted.
                var query = documentRepository.Select()
                .Include(x => x.FkOrganizationParent)
                .Include(x => x.FkRecordStateType).ThenInclude(x => x.RecordStateTypeTexts)
                .Include(x => x.FkDocumentType).ThenInclude(x => x.DocumentTypeTexts)
                .Include(x => x.DocumentsOrganizations).ThenInclude(x => x.FkOrganizationParent).ThenInclude(x => x.OrganizationTexts)
                .Include(x => x.DocumentTexts)
                .Where(x => x.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                .Where(x => x.Deleted == false && x.Active == true);

                // Each optional filter is added only when its model value is non-null, and the
                // filters combine with AND; Public is compared with DocumentActive.
                if (model.Public != null)
                {
                    query = query.Where(o => o.DocumentActive == model.Public);
                }

                if (model.Id != null)
                {
                    query = query.Where(o => o.PkDocumentId == model.Id);
                }

                if (model.OrganizationId != null)
                {
                    query = query.Where(o => o.FkOrganizationParentId == model.OrganizationId);
                }

                // Each translated field takes the first text row whose Language equals model.Lang,
                // and the ordering by SortBy runs on these projected rows.
                paging.QueryAsync = OrderByHelper.OrderBy
                (
                 query.AsQueryable()
               .Select(o => new SearchDocumentResultModel
               {
                   DocumentId = o.PkDocumentId,
                   DocumentVersion = o.PkDocumentVersion,
                   Code = o.Code,
                   DocumentTypeId = o.FkDocumentTypeId,
                   DocumentType = o.FkDocumentType != null ? o.FkDocumentType.DocumentTypeTexts.FirstOrDefault(t => t.Language == model.Lang).Name : null,
                   OrganizationId = o.FkOrganizationParentId,
                   OrganizationVersion = o.FkOrganizationParentVersion,
                   Organization = o.FkOrganizationParent != null ? o.FkOrganizationParent.OrganizationTexts.FirstOrDefault(t => t.Language == model.Lang).Name : null,
                   Name = o.DocumentTexts.FirstOrDefault(t => t.Language == model.Lang).Name,
                   Abbreviation = o.DocumentTexts.FirstOrDefault(t => t.Language == model.Lang).Abreviation,
                   Public = o.DocumentActive,
                   StartDate = o.StartDate,
                   EndDate = o.EndDate,
                   ApprovedDate = o.ApprovedDate
               }), model.SortBy);

            });
            return new GenericApiResponse(paging);
        }
    }
}
