#nullable disable
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Functions;
using Torsavex.CES.API.Core.Data.Interfaces.Documents;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Helper;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Domain.Models.Documents;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Organizations;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.Core.Services.Interfaces.Documents;
using Torsavex.CES.API.Core.Services.Interfaces.Duplicates;
using Torsavex.CES.API.Core.Services.Interfaces.ElasticSearch;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Documents
{
    public class DocumentService : IDocumentService
    {
        #region Properties

        private readonly IDocumentRepository documentRepository;
        private readonly IFnSequenceRepository fnSequenceRepository;
        private readonly IDuplicateService duplicateService;
        private readonly IElasticSearchService elasticSearchService;

        #endregion

        #region Constructors
        public DocumentService(IDocumentRepository documentRepository,
            IFnSequenceRepository fnSequenceRepository,
            IDuplicateService duplicateService,
            IElasticSearchService elasticSearchService)
        {
            this.documentRepository = documentRepository;
            this.fnSequenceRepository = fnSequenceRepository;
            this.duplicateService = duplicateService;
            this.elasticSearchService = elasticSearchService;
        }
        #endregion

        public async Task<string> GenerateNewCode()
        {
            int? max = await documentRepository.Select().MaxAsync(x => (int?)x.PkDocumentId);
            int value = max.GetValueOrDefault();
            return $"COD-AZ-DOC-{++value:0000000000}";
        }

        #region Public Methods

        public async Task<GenericApiResponse> SearchAsync(DocumentSearchModel model)
        {
            (ErrorCodes code, IEnumerable<ProfileModel> profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
            if (code != ErrorCodes.Success)
                return new GenericApiResponse(ErrorCodes.InvalidToken);

            string sortBy = model.SortBy;
            if (string.IsNullOrEmpty(model.SortBy))
                sortBy = "Code";

            PagingModel<DocumentResultModel> paging = new(model.PageNumber, model.PageSize);

            await paging.ExecuteAsync(async () =>
            {
                IQueryable<Document> query = documentRepository
                    .Select()
                        .Include(o => o.FkOrganizationParent)
                        .Include(o => o.FkRecordStateType).ThenInclude(o => o!.RecordStateTypeTexts)
                        .Include(o => o.FkDocumentType).ThenInclude(o => o!.DocumentTypeTexts)
                        .Include(o => o.DocumentsOrganizations).ThenInclude(o => o.FkOrganizationParent).ThenInclude(o => o!.OrganizationTexts)
                        .Include(o => o.DocumentTexts)
                        .Where(o => !o.Deleted && o.Active)
                        .Where(o => o.DocumentActive == model.Active);

                if (!String.IsNullOrEmpty(model.Code))
                    query = query.Where(o => EF.Functions.Like(o.Code!, $"%{model.Code}%"));

                if (!String.IsNullOrEmpty(model.Name))
                    query = query.Where(o => EF.Functions.Like(o.Name!, $"%{model.Name}%"));

                if (!string.IsNullOrEmpty(model.Abreviation))
                    query = query.Where(o => o.DocumentTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Abreviation, $"%{model.Abreviation}%")));

                if (model.DocumentTypeIds != null && model.DocumentTypeIds.Any())
                    query = query.Where(o => model.DocumentTypeIds.Contains(o.FkDocumentTypeId));

                if (model.RecordStateIds != null && model.RecordStateIds.Any())
                    query = query.Where(o => model.RecordStateIds.Contains(o.FkRecordStateTypeId));

                if (model.Organization != null)
                {
                    if (model.Organization.Id.HasValue)
                        query = query.Where(d => d.FkOrganizationParentId == model.Organization.Id);

                    if (model.Organization.Version.HasValue)
                        query = query.Where(d => d.FkOrganizationParentVersion == model.Organization.Version);
                }

                query = query.Where(PermissionsHelper.HasDocumentPermission(model.UserIdentity.Id, profiles));

                paging.QueryAsync = OrderByHelper.OrderBy(query.Select(o => new DocumentResultModel
                {
                    DocumentId = o.PkDocumentId,
                    DocumentVersion = o.PkDocumentVersion,
                    DocumentApprovedVersion = o.ApprovedVersion,
                    Code = o.Code,
                    DocumentTypeId = o.FkDocumentTypeId,
                    DocumentType = o.FkDocumentType != null ? o.FkDocumentType.DocumentTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language)!.Name : null,
                    RecordStateTypeId = o.FkRecordStateTypeId,
                    RecordStateType = o.FkRecordStateType != null ? o.FkRecordStateType.RecordStateTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language)!.Name : null,
                    Document = o.DocumentTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language)!.Name,
                    OrganizationId = o.FkOrganizationParentId,
                    OrganizationVersion = o.FkOrganizationParentVersion,
                    Organization = o.FkOrganizationParent != null ? o.FkOrganizationParent.OrganizationTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language)!.Name : null,
                    Name = o.DocumentTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language)!.Name,
                    Abreviation = o.DocumentTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language)!.Abreviation!,
                    Active = o.DocumentActive
                }), sortBy);
            });

            GenericApiResponse response = new()
            {
                Code = ErrorCodes.Success,
                Description = string.Empty,
                Data = paging
            };

            return response;

        }

        public async Task<GenericApiResponse> GetAsync(DocumentGetModel model)
        {
            (ErrorCodes code, IEnumerable<ProfileModel> profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
            if (code != ErrorCodes.Success)
                return new GenericApiResponse(ErrorCodes.InvalidToken);


            Document? document = await documentRepository
                .Select()
                    .Include(x => x.DocumentTexts)
                    .Include(x => x.FkAttachment)
                    .Include(x => x.FkOrganizationParent)
                    .Include(x => x.FkApprovedByNavigation)
                    .Include(x => x.DocumentRefusals)
                    .Include(x => x.FkCreatedByNavigation)
                    .Include(x => x.FkUpdatedByNavigation)
                .FirstOrDefaultAsync(x => x.PkDocumentId == model.DocumentId && x.PkDocumentVersion == model.DocumentVersion && !x.Deleted && x.Active);

            if (document == null)
                return new GenericApiResponse(ErrorCodes.ObjectNotFound);

            //validar se o utilizador tem permissoes para ver
            bool permission = PermissionsHelper.HasDocumentPermission(document, model.UserIdentity.Id, profiles);

            if (!permission)
                return new GenericApiResponse(ErrorCodes.MissingUserPermissions);

            GenericApiResponse apiResponse = new() { Code = ErrorCodes.Success };
            DocumentGetResultModel getModel = new()
            {
                DocumentId = document.PkDocumentId,
                DocumentVersion = document.PkDocumentVersion,
                DocumentApprovedVersion = document.ApprovedVersion,
                Code = document.Code,
                StartDate = document.StartDate,
                RecordStateTypeId = document.FkRecordStateTypeId,
                DocumentTypeId = document.FkDocumentTypeId,
                EndDate = document.EndDate,
                Generic1 = document.Generic1,
                Generic2 = document.Generic2,
                Generic3 = document.Generic3,
                Organization = document.FkOrganizationParent is not null ? new IdVersion(document.FkOrganizationParent.PkOrganizationId, document.FkOrganizationParent.PkOrganizationVersion) : null,
                DocumentActive = document.DocumentActive,
                Texts = document.DocumentTexts?.Select(t => new DocumentTextsModel
                {
                    Name = t.Name,
                    Abreviation = t.Abreviation,
                    Description = t.Description,
                    Legislation = t.Legislation,
                    Keywords = t.Keywords,
                    VersionComments = t.VersionComments,
                    Language = t.Language
                }),
                Document = document.FkAttachment == null ? null : new AttachmentModel
                {
                    Id = document.FkAttachmentId,
                    Name = document.FkAttachment.Name,
                    Mime = document.FkAttachment.Mime!,
                    Size = document.FkAttachment.Size
                },
                HaveAlreadyDraft = await documentRepository.AnyAsync(l => l.PkDocumentId == document.PkDocumentId && (l.FkRecordStateTypeId == (int)RecordStateTypeEnum.PendingApproval
                                                                                                                        || l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Draft
                                                                                                                        || l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Refused
                                                                                                                        || l.FkRecordStateTypeId == (int)RecordStateTypeEnum.DataSheet)),
                CreatedDate = document.Created,
                CreatedBy = document.FkCreatedByNavigation.Username,
                UpdatedDate = document.Updated,
                UpdatedBy = document.FkUpdatedByNavigation?.Username,
                ApprovedDate = document.ApprovedDate,
                ApprovedBy = document.FkApprovedByNavigation?.Username,
                RefusalType = document.DocumentRefusals.FirstOrDefault()?.FkRefusalTypeId,
                RefusalText = document.DocumentRefusals.FirstOrDefault()?.Description
            };
            apiResponse.Data = getModel;
            return apiResponse;
        }

        public async Task<GenericApiResponse> CreateAsync(DocumentCreateModel model)
        {
            Document document = new()
            {
                PkDocumentId = await fnSequenceRepository.GetNextValueAsync("document_sequence"),
                PkDocumentVersion = 1,
                Code = await GenerateNewCode(),
                Name = model.Texts?.FirstOrDefault(t => t.Language == Domain.Enums.LanguagesEnum.pt.ToString())?.Name,
                FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft,
                DocumentTexts = model.Texts != null ? model.Texts.Select(t => new DocumentText
                {
                    Language = t.Language,
                    Name = t.Name,
                    Description = t.Description,
                    Abreviation = t.Abreviation,
                    Legislation = t.Legislation,
                    Keywords = t.Keywords,
                    VersionComments = t.VersionComments
                }).ToList() : null,
                StartDate = model.StartDate,
                FkCreatedBy = model.UserIdentity.Id,
                FkOrganizationParentId = model.Organization?.Id,
                FkOrganizationParentVersion = model.Organization?.Version
            };

            await documentRepository.AddAsync(document);


            if (model.Organization != null && model.Organization.Id.HasValue && model.Organization.Version.HasValue)
            {
                document.DocumentsOrganizations.Add(new DocumentsOrganization()
                {
                    FkDocumentId = document.PkDocumentId,
                    FkDocumentVersion = document.PkDocumentVersion,
                    FkOrganizationParentId = model.Organization!.Id!.Value,
                    FkOrganizationParentVersion = model.Organization.Version!.Value,
                    FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                    FkParentRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                    CreatedDate = DateTime.Now
                });
                await documentRepository.UpdateAsync(document);
            }

            return new GenericApiResponse(ErrorCodes.Success) { Data = new { id = document.PkDocumentId, version = document.PkDocumentVersion, code = document.Code } };
        }

        public async Task<GenericApiResponse> UpdateAsync(DocumentUpdateModel model)
        {
            (ErrorCodes code, IEnumerable<ProfileModel> profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
            if (code != ErrorCodes.Success)
                return new GenericApiResponse(ErrorCodes.InvalidToken);

            Document? document = await documentRepository.Get()
                .Include(x => x.DocumentExternalSystems)
                .Include(x => x.DocumentTexts)
                .Include(x => x.FkOrganizationParent)
                .Include(x => x.FkAttachment)
                .Include(x => x.DocumentsOrganizations)
                .FirstOrDefaultAsync(x => x.PkDocumentId == model.DocumentId && x.PkDocumentVersion == model.DocumentVersion && !x.Deleted && x.Active && !x.InHistory);

            if (document == null)
                return new GenericApiResponse(ErrorCodes.ObjectNotFound);

            if (document.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft && document.FkRecordStateTypeId != (int)RecordStateTypeEnum.PendingApproval && document.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
                return new GenericApiResponse(ErrorCodes.InvalidRecordState);

            //REGRA: Se o objeto estiver publicado, deve permitir editar, mas apenas criando um draft, duplicando o objeto.

            if (document.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
            {
                if (await documentRepository.AnyAsync(l => l.Code == document.Code && (l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Draft
                                                                                    || l.FkRecordStateTypeId == (int)RecordStateTypeEnum.DataSheet
                                                                                    || l.FkRecordStateTypeId == (int)RecordStateTypeEnum.PendingApproval
                                                                                    || l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Refused)))
                    return new GenericApiResponse(ErrorCodes.DocumentHasExistingDrafts);

                document = await CreateDraftFrom(new IdVersion(model.DocumentId, model.DocumentVersion), model.UserIdentity.Id);

                return new GenericApiResponse(ErrorCodes.Success) { Data = new { id = document.PkDocumentId, version = document.PkDocumentVersion, code = document.Code } };
            }


            document.StartDate = model.StartDate;
            document.EndDate = model.EndDate;
            document.FkDocumentTypeId = model.DocumentTypeId;
            document.DocumentActive = model.DocumentActive;
            document.Generic1 = model.Generic1;
            document.Generic2 = model.Generic2;
            document.Generic3 = model.Generic3;
            document.FkOrganizationParentId = model.Organization?.Id;
            document.FkOrganizationParentVersion = model.Organization?.Version;

            //ver se alterou o organizationParent, caso tenha alterado delete e crio novo.
            if (model.Organization != null && model.Organization.Id.HasValue && model.Organization.Version.HasValue)
            {
                DocumentsOrganization? documentsOrganization = document.DocumentsOrganizations.FirstOrDefault();
                if (documentsOrganization == null
                    || documentsOrganization.FkOrganizationParentId != document.FkOrganizationParentId
                    || documentsOrganization.FkOrganizationParentVersion != document.FkOrganizationParentVersion)
                {
                    document.DocumentsOrganizations.Clear();
                    document.DocumentsOrganizations.Add(new DocumentsOrganization()
                    {
                        FkDocumentId = document.PkDocumentId,
                        FkDocumentVersion = document.PkDocumentVersion,
                        FkOrganizationParentId = model.Organization!.Id!.Value,
                        FkOrganizationParentVersion = model.Organization.Version!.Value,
                        FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                        FkParentRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                        CreatedDate = DateTime.Now
                    });
                }
            }
            else
            {
                //delete all
                document.DocumentsOrganizations.Clear();
            }

            //FILE
            if (model.Document != null)
            {
                if (!String.IsNullOrEmpty(model.Document.Data))
                    document.FkAttachment = new Data.Entities.Attachments.Attachment
                    {
                        Name = model.Document.Name,
                        Mime = model.Document.Mime,
                        Size = model.Document.Size!.Value,
                        Data = Convert.FromBase64String(model.Document.Data!),
                        Created = DateTime.Now,
                        FkCreatedBy = model.UserIdentity.Id
                    };
            }
            else
            {
                document.FkAttachment = null;
            }

            document.DocumentTexts.Clear();
            if (model.Texts != null)
            {
                foreach (DocumentTextsModel t in model.Texts)
                {
                    document.DocumentTexts.Add(
                                new DocumentText
                                {
                                    Language = t.Language,
                                    Name = t.Name,
                                    Description = t.Description,
                                    Abreviation = t.Abreviation,
                                    Legislation = t.Legislation,
                                    Keywords = t.Keywords,
                                    VersionComments = t.VersionComments
                                });
                }
                document.Name = document.DocumentTexts.FirstOrDefault(t => t.Language == Domain.Enums.LanguagesEnum.pt.ToString())?.Name;
            }
            document.Updated = DateTime.Now;
            document.FkUpdatedBy = model.UserIdentity.Id;

            switch (document.FkRecordStateTypeId)
            {
                case (int)RecordStateTypeEnum.Draft:
                    await documentRepository.UpdateAsync(document);

                    break;
                case (int)RecordStateTypeEnum.PendingApproval:
                    //validar se o utilizador tem permissoes para aprovar
                    ProfileModel? profile = profiles.FirstOrDefault(p => p.TreeOrganizations.ContainsExt(document.PkDocumentId, document.FkOrganizationParent?.PkOrganizationId ?? 0));
                    if (profile == null || !profile.Permissions.ContainsExt(53))
                        return new GenericApiResponse(ErrorCodes.MissingUserPermissions);

                    await documentRepository.UpdateAsync(document);

                    break;
                default:
                    break;
            }
            return GenericApiResponse.Ok;

        }

        public async Task<GenericApiResponse> DeleteAsync(DocumentDeleteModel model)
        {
            Document? document = await documentRepository.Get()
                .Include(x => x.DocumentExternalSystems)
                .Include(x => x.DocumentTexts)
                .Include(x => x.FkOrganizationParent)
                .Include(x => x.DocumentsDocumentFkDocuments)
                .Include(x => x.DocumentsOrganizations)
                .Include(x => x.DocumentsServices)
                .Include(x => x.FkAttachment)
                .FirstOrDefaultAsync(x => x.PkDocumentId == model.DocumentId && x.PkDocumentVersion == model.DocumentVersion && !x.Deleted && x.Active && !x.InHistory);

            if (document == null)
                return new GenericApiResponse(ErrorCodes.ObjectNotFound);

            if (document.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft)
                return new GenericApiResponse(ErrorCodes.InvalidRecordState);

            GenericApiResponse perms = await PermissionsHelper.CheckPermission(model.UserIdentity, document.FkOrganizationParent?.PkOrganizationId ?? 0, 52);
            if (perms.Code != ErrorCodes.Success)
                return perms;

            await documentRepository.DeleteAsync(document);

            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> ChangeStateAsync(DocumentChangeStateModel model)
        {
            GenericApiResponse response = GenericApiResponse.Ok;

            DateTime dtNow = DateTime.Now;

            using var transaction = await documentRepository.CreateTransactionAsync();
            try
            {
                Document? document = await documentRepository.Get()
                    .Include(x => x.DocumentTexts)
                    .Include(x => x.FkDocumentType)
                    .Include(x => x.FkOrganizationParent)
                    .Include(x => x.DocumentsOrganizations)
                    .ThenInclude(x => x.FkOrganizationParent)
                    .Include(x => x.DocumentsDocumentFkDocumentParents)
                    .Include(x => x.DocumentsDocumentFkDocuments)
                    .ThenInclude(x => x.FkDocumentParent)
                    .Include(x => x.DocumentsServices)
                    .ThenInclude(x => x.FkServiceParent)
                    .FirstOrDefaultAsync(x => x.PkDocumentId == model.DocumentId && x.PkDocumentVersion == model.DocumentVersion && !x.Deleted && x.Active && !x.InHistory);

                if (document == null)
                    return new GenericApiResponse(ErrorCodes.ObjectNotFound);

                switch (model.RecordStateId)
                {
                    case (int)RecordStateTypeEnum.Draft:
                        Torsavex.CES.API.Core.Domain.Models.GenericApiResponse perms6 = await PermissionsHelper.CheckPermission(model.UserIdentity, document.FkOrganizationParent?.PkOrganizationId ?? 0, 52);
                        if (perms6.Code != ErrorCodes.Success)
                            return perms6;

                        if (document.FkRecordStateTypeId != (int)RecordStateTypeEnum.DataSheet && document.FkRecordStateTypeId != (int)RecordStateTypeEnum.Refused)
                            return new GenericApiResponse(ErrorCodes.InvalidRecordState);

                        if (document.FkRecordStateTypeId == (int)RecordStateTypeEnum.DataSheet)
                        {
                            document.FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft;
                            document.Updated = dtNow;
                            document.FkUpdatedBy = model.UserIdentity.Id;

                            await documentRepository.UpdateAsync(document);
                        }
                        else
                        {
                            //a versao recusada e cancelada e volta a ser criada como draft
                            document.FkRecordStateTypeId = (int)RecordStateTypeEnum.Cancelled;
                            document.InHistory = true;
                            document.Updated = dtNow;
                            document.FkUpdatedBy = model.UserIdentity.Id;

                            await documentRepository.UpdateAsync(document);

                            document = await CreateDraftFrom(new IdVersion(model.DocumentId, model.DocumentVersion), model.UserIdentity.Id);
                            response = new GenericApiResponse(ErrorCodes.Success) { Data = new { id = document.PkDocumentId, version = document.PkDocumentVersion, code = document.Code } };
                        }
                        break;
                    case (int)RecordStateTypeEnum.DataSheet:
                        //valida dados obrigatorios para aprovacao
                        (bool isValid, string message) valid = await ValidateDocument(document);
                        if (!valid.isValid)
                            return new GenericApiResponse(ErrorCodes.DocumentMissingRequiredFields, valid.message);

                        //validar se o utilizador tem permissoes para aprovar
                        Torsavex.CES.API.Core.Domain.Models.GenericApiResponse perms = await PermissionsHelper.CheckPermission(model.UserIdentity, document.FkOrganizationParent?.PkOrganizationId ?? 0, 52);
                        if (perms.Code != ErrorCodes.Success)
                            return perms;

                        if (document.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft)
                            return new GenericApiResponse(ErrorCodes.InvalidRecordState);

                        document.FkRecordStateTypeId = (int)RecordStateTypeEnum.DataSheet;
                        document.Updated = dtNow;
                        document.FkUpdatedBy = model.UserIdentity.Id;

                        await documentRepository.UpdateAsync(document);

                        break;
                    case (int)RecordStateTypeEnum.PendingApproval:
                        //validar se o utilizador tem permissoes para aprovar
                        Torsavex.CES.API.Core.Domain.Models.GenericApiResponse perms2 = await PermissionsHelper.CheckPermission(model.UserIdentity, document.FkOrganizationParent?.PkOrganizationId ?? 0, 53);
                        if (perms2.Code != ErrorCodes.Success)
                            return perms2;

                        if (document.FkRecordStateTypeId != (int)RecordStateTypeEnum.DataSheet)
                            return new GenericApiResponse(ErrorCodes.InvalidRecordState);

                        document.FkRecordStateTypeId = (int)RecordStateTypeEnum.PendingApproval;
                        document.Updated = dtNow;
                        document.FkUpdatedBy = model.UserIdentity.Id;

                        await documentRepository.UpdateAsync(document);

                        break;
                    case (int)RecordStateTypeEnum.Refused:

                        //validar se o utilizador tem permissoes para aprovar (O mesmo que para aprovar)
                        Torsavex.CES.API.Core.Domain.Models.GenericApiResponse perms4 = await PermissionsHelper.CheckPermission(model.UserIdentity, document.FkOrganizationParent?.PkOrganizationId ?? 0, 53);
                        if (perms4.Code != ErrorCodes.Success)
                            return perms4;

                        if (document.FkRecordStateTypeId != (int)RecordStateTypeEnum.PendingApproval)
                            return new GenericApiResponse(ErrorCodes.InvalidRecordState);

                        document.FkRecordStateTypeId = (int)RecordStateTypeEnum.Refused;
                        document.Updated = dtNow;
                        document.FkUpdatedBy = model.UserIdentity.Id;
                        document.DocumentRefusals.Add(new Data.Entities.Documents.DocumentRefusal
                        {
                            FkRefusalTypeId = model.Refusal!.RefusalTypeId,
                            Description = model.Refusal.Description,
                            RefusalDate = dtNow,
                            FkRefusalBy = model.UserIdentity.Id
                        });

                        await documentRepository.UpdateAsync(document);
                        break;
                    case (int)RecordStateTypeEnum.Cancelled:
                        Torsavex.CES.API.Core.Domain.Models.GenericApiResponse perms7 = await PermissionsHelper.CheckPermission(model.UserIdentity, document.FkOrganizationParent?.PkOrganizationId ?? 0, 52);
                        if (perms7.Code != ErrorCodes.Success)
                            return perms7;

                        if (document.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft && document.FkRecordStateTypeId != (int)RecordStateTypeEnum.Refused)
                            return new GenericApiResponse(ErrorCodes.InvalidRecordState);

                        document.InHistory = true;
                        document.FkRecordStateTypeId = (int)RecordStateTypeEnum.Cancelled;
                        document.Updated = dtNow;
                        document.FkUpdatedBy = model.UserIdentity.Id;

                        await documentRepository.UpdateAsync(document);
                        break;
                    case (int)RecordStateTypeEnum.Approved:

                        //valida dados obrigatorios para aprovacao
                        (bool isValid, string message) valid3 = await ValidateDocument(document);
                        if (!valid3.isValid)
                            return new GenericApiResponse(ErrorCodes.DocumentMissingRequiredFields, valid3.message);

                        //validar se o utilizador tem permissoes para aprovar
                        Torsavex.CES.API.Core.Domain.Models.GenericApiResponse perms3 = await PermissionsHelper.CheckPermission(model.UserIdentity, document.FkOrganizationParent?.PkOrganizationId ?? 0, 53);
                        if (perms3.Code != ErrorCodes.Success)
                            return perms3;

                        if (document.FkRecordStateTypeId != (int)RecordStateTypeEnum.PendingApproval)
                            return new GenericApiResponse(ErrorCodes.InvalidRecordState);

                        //verificar duplicados e os parents nao sao comuns
                        GenericApiResponse duplicateResponse = await duplicateService.CheckForDuplicatesAsync(document, model.OverrideDuplicate);
                        if (duplicateResponse.Code == ErrorCodes.DocumentDuplicated)// caso tenha duplicados retorna os duplicados
                            return duplicateResponse;

                        //ao ser aprovado e atualizar para a base de dados, a versão antiga vai para hystory, a atual vira a approved e depois vamos aprovar as relacoes
                        Document? oldDocument = await documentRepository.Get()
                            .Include(x => x.DocumentTexts)
                            .Include(x => x.DocumentsDocumentFkDocuments)
                            .Include(x => x.DocumentsDocumentFkDocumentParents)
                            .Include(x => x.DocumentsOrganizations)
                            .Include(x => x.DocumentsServices)
                            .FirstOrDefaultAsync(o => o.PkDocumentId == document.PkDocumentId && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved && !o.InHistory && o.Active && !o.Deleted);

                        if (oldDocument != null)
                        {
                            oldDocument.FkRecordStateTypeId = (int)RecordStateTypeEnum.History;
                            oldDocument.Updated = dtNow;
                            oldDocument.FkUpdatedBy = model.UserIdentity.Id;

                            oldDocument.InHistory = true;

                            oldDocument.DocumentsDocumentFkDocumentParents
                                     .Where(d => !d.ObsoletedDate.HasValue).ForEach(d => d.ObsoletedDate = dtNow);
                            oldDocument.DocumentsDocumentFkDocuments
                                     .Where(d => !d.ObsoletedDate.HasValue).ForEach(d => d.ObsoletedDate = dtNow);
                            oldDocument.DocumentsOrganizations
                                     .Where(d => !d.ObsoletedDate.HasValue).ForEach(d => d.ObsoletedDate = dtNow);
                            oldDocument.DocumentsServices
                                     .Where(d => !d.ObsoletedDate.HasValue).ForEach(d => d.ObsoletedDate = dtNow);

                            await documentRepository.UpdateAsync(oldDocument);

                            //atualiza document os childrens
                            await documentRepository.Get().Where(o => o.FkDocumentParentId == oldDocument.PkDocumentId && o.FkDocumentParentVersion == oldDocument.PkDocumentVersion).
                                UpdateFromQueryAsync(o => new Document { FkDocumentParentVersion = document.PkDocumentVersion });
                        }

                        document.FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved;
                        document.ApprovedDate = dtNow;
                        document.FkApprovedBy = model.UserIdentity.Id;
                        document.ApprovedVersion = (oldDocument?.ApprovedVersion ?? 0) + 1;

                        document.DocumentsDocumentFkDocumentParents.Where(d => !d.ApprovedDate.HasValue).ForEach(d => d.ApprovedDate = dtNow);
                        document.DocumentsDocumentFkDocuments.Where(d => !d.ApprovedDate.HasValue).ForEach(d => d.ApprovedDate = dtNow);
                        document.DocumentsOrganizations.Where(d => !d.ApprovedDate.HasValue).ForEach(d => d.ApprovedDate = dtNow);
                        document.DocumentsServices.Where(d => !d.ApprovedDate.HasValue).ForEach(d => d.ApprovedDate = dtNow);

                        await documentRepository.UpdateAsync(document);

                        //send to elasticsearch
                        try
                        {
                            await elasticSearchService.CreateOrUpdateAsync(document);
                        }
                        catch (Exception ex)
                        {
                            Log.OnError(ex);
                        }

                        //send to kafka
                        try
                        {
                            KafkaHelper.AddToQueue("Documents", JsonSerializer.Serialize(new
                            {
                                DocumentId = document.PkDocumentId,
                                DocumentVersion = document.PkDocumentVersion,
                                Code = document.Code
                            }));
                        }
                        catch (Exception ex)
                        {
                            Log.OnError(ex);
                        }

                        break;
                    case (int)RecordStateTypeEnum.Extinct:

                        //validar se o utilizador tem permissoes para aprovar
                        Torsavex.CES.API.Core.Domain.Models.GenericApiResponse perms5 = await PermissionsHelper.CheckPermission(model.UserIdentity, document.FkOrganizationParent?.PkOrganizationId ?? 0, 53);
                        if (perms5.Code != ErrorCodes.Success)
                            return perms5;

                        if (document.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
                            return new GenericApiResponse(ErrorCodes.InvalidRecordState);

                        if (model.EndDate == null || model.EndDate > DateTime.Now)
                            return new GenericApiResponse(ErrorCodes.DocumentInvalidEndDate);

                        if (!await ValidateForExtinction(document))
                            return new GenericApiResponse(ErrorCodes.DocumentEnabledforExtinction);

                        document.FkRecordStateTypeId = (int)RecordStateTypeEnum.Extinct;
                        document.EndDate = model.EndDate;
                        document.Updated = dtNow;
                        document.FkUpdatedBy = model.UserIdentity.Id;

                        await documentRepository.UpdateAsync(document);

                        break;
                    default:
                        return new GenericApiResponse(ErrorCodes.InvalidRecordStateId);
                }

                await transaction.CommitAsync();
                return response;
            }
            catch (Exception ex)
            {
                Log.OnError(ex);
                throw;
            }

        }

        public async Task<GenericApiResponse> GetHistoryAsync(DocumentGetHistoryModel model)
        {
            (ErrorCodes code, IEnumerable<ProfileModel> profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
            if (code != ErrorCodes.Success)
                return new GenericApiResponse(ErrorCodes.InvalidToken);

            IQueryable<Document> documents = documentRepository
                .Select()
                    .Where(x => x.PkDocumentId == model.DocumentId && x.ApprovedDate != null && !x.Deleted && x.Active);

            GenericApiResponse apiResponse = new() { Code = ErrorCodes.Success };
            apiResponse.Data = await documents
                .Select(o => new DocumentGetHistoryResultModel
                {
                    DocumentId = o.PkDocumentId,
                    DocumentVersion = o.PkDocumentVersion,
                    DocumentApprovedDate = o.ApprovedDate!.Value
                })
                .ToListAsync();

            return apiResponse;
        }

        public async Task<GenericApiResponse> CloneAsync(DocumentCloneModel model)
        {
            Document? document = await CreateDraftFrom(new IdVersion(model.DocumentId, model.DocumentVersion), model.UserIdentity.Id, true);
            if (document == null)
                return new GenericApiResponse(ErrorCodes.ObjectNotFound);

            return new GenericApiResponse(ErrorCodes.Success) { Data = new { id = document.PkDocumentId, version = document.PkDocumentVersion, code = document.Code } };
        }

        public async Task<List<Filter>> GetListAsync(ListModel model)
        {
            if (!Enum.IsDefined(typeof(Domain.Enums.LanguagesEnum), model.Lang))
                return null!;

            IQueryable<Document> query = documentRepository.Get()
            .Include(x => x.DocumentTexts)
            .Where(o => !o.Deleted)
            .Where(o => model.OnlyPublishState ? o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved : o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved || o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Draft);

            return await query.Select(o => new Filter
            {
                Id3 = new IdVersion(o.PkDocumentId, o.PkDocumentVersion),
                Name = o.DocumentTexts.FirstOrDefault(t => t.Language == model.Lang)!.Name,
                State = o.FkRecordStateTypeId
            })
            .Distinct()
            .OrderBy(o => o.Name)
            .ToListAsync();

        }
        #endregion

        #region Private Methods
        private async Task<(bool success, string message)> ValidateDocument(Document document)
        {
            if (document == null)
                return (false, "Document object is null");

            if (document.FkOrganizationParent?.FkRecordStateTypeId != (int)Torsavex.CES.API.Core.Domain.Enums.RecordStateTypeEnum.Approved)
                return (false, "Organization Parent must be a published object");

            if (document.FkDocumentParent != null)
                if (document.FkDocumentParent?.FkRecordStateTypeId != (int)Torsavex.CES.API.Core.Domain.Enums.RecordStateTypeEnum.Approved)
                    return (false, "Document Parent must be a published object");

            if (document.FkServiceParent != null)
                if (document.FkServiceParent?.FkRecordStateTypeId != (int)Torsavex.CES.API.Core.Domain.Enums.RecordStateTypeEnum.Approved)
                    return (false, "Service Parent must be a published object");

            if (!document.FkDocumentTypeId.HasValue)
                return (false, "Document Type Id is null");

            if (!document.StartDate.HasValue)
                return (false, "Start Date is null");

            if (document.StartDate.Value < document.FkOrganizationParent.StartDate.Value)
                return (false, "Start Date cannot be inferior than Organization Parent StartDate");

            if (document.EndDate.HasValue)
                if (document.EndDate.Value <= document.StartDate.Value)
                    return (false, "End Date cannot be inferior or equal than Organization StartDate");

            return (true, String.Empty);
        }
        private async Task<bool> ValidateForExtinction(Document document)
        {
            int childrens = document.DocumentsDocumentFkDocumentParents.Count();

            return true;
        }

        private async Task<Document?> CreateDraftFrom(IdVersion document, int UserId, bool newObj = false)
        {
            Document? oldDocument = await documentRepository.Select()
                .Include(x => x.DocumentExternalSystems)
                .Include(x => x.DocumentTexts)
                .Include(x => x.FkOrganizationParent)
                .Include(x => x.DocumentsOrganizations)
                .Include(x => x.DocumentsDocumentFkDocumentParents)
                .Include(x => x.DocumentsDocumentFkDocuments)
                .Include(x => x.DocumentsServices)
                .FirstOrDefaultAsync(o => o.PkDocumentId == document.Id && o.PkDocumentVersion == document.Version);

            if (oldDocument == null)
                return null;

            Document newDocument = await documentRepository.CloneAsync(oldDocument);

            if (newObj)
            {
                newDocument.PkDocumentId = await fnSequenceRepository.GetNextValueAsync("document_sequence");
                newDocument.PkDocumentVersion = 1;
                newDocument.Code = await GenerateNewCode();
            }
            else
            {
                int version = await documentRepository.Select().Where(x => x.PkDocumentId == document.Id).MaxAsync(x => x.PkDocumentVersion);
                newDocument.PkDocumentVersion = ++version;
            }

            newDocument.Created = DateTime.Now;
            newDocument.FkCreatedBy = UserId;
            newDocument.Updated = null;
            newDocument.FkUpdatedBy = null;
            newDocument.ApprovedDate = null;
            newDocument.FkApprovedBy = null;
            newDocument.ApprovedVersion = null;
            newDocument.InHistory = false;
            newDocument.FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft;

            await documentRepository.AddAsync(newDocument);

            //adicionar os novos textos <- isto aqui pode falhar
            foreach (DocumentText text in oldDocument.DocumentTexts)
            {
                text.PkDocumentTextId = 0;
                text.FkDocumentVersion = newDocument.PkDocumentVersion;
                newDocument.DocumentTexts.Add(text);
            }

            //adicionar os external systems <- isto aqui pode falhar
            foreach (DocumentExternalSystem ext in oldDocument.DocumentExternalSystems)
            {
                ext.PkDocumentExternalId = 0;
                ext.FkDocumentVersion = newDocument.PkDocumentVersion;
                newDocument.DocumentExternalSystems.Add(ext);
            }

            if (!newObj)
            {
                //alterar version do doc
                foreach (Data.Entities.Documents.DocumentsDocument d in oldDocument.DocumentsDocumentFkDocumentParents)
                {
                    d.FkDocumentParentVersion = newDocument.PkDocumentVersion;
                    d.CreatedDate = DateTime.Now;
                    d.ApprovedDate = null;
                    d.ObsoletedDate = null;
                    newDocument.DocumentsDocumentFkDocumentParents.Add(d);
                }
                foreach (Data.Entities.Documents.DocumentsDocument d in oldDocument.DocumentsDocumentFkDocuments)
                {
                    d.FkDocumentVersion = newDocument.PkDocumentVersion;
                    d.CreatedDate = DateTime.Now;
                    d.ApprovedDate = null;
                    d.ObsoletedDate = null;
                    newDocument.DocumentsDocumentFkDocuments.Add(d);
                }
                foreach (DocumentsOrganization d in oldDocument.DocumentsOrganizations)
                {
                    d.FkDocumentVersion = newDocument.PkDocumentVersion;
                    d.CreatedDate = DateTime.Now;
                    d.ApprovedDate = null;
                    d.ObsoletedDate = null;
                    newDocument.DocumentsOrganizations.Add(d);
                }
                foreach (DocumentsService d in oldDocument.DocumentsServices)
                {
                    d.FkDocumentVersion = newDocument.PkDocumentVersion;
                    d.CreatedDate = DateTime.Now;
                    d.ApprovedDate = null;
                    d.ObsoletedDate = null;
                    newDocument.DocumentsServices.Add(d);
                }
            }

            await documentRepository.UpdateAsync(newDocument);

            return newDocument;
        }

        #endregion



    }
}
