using Torsavex.CES.API.Core.Data.Enums.PriceListItems;
using Torsavex.CES.API.Core.Data.Functions;
using Torsavex.CES.API.Core.Domain.Enums.Organizations;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models.Imports;
using Torsavex.CES.API.Core.Services.Hub;
using Torsavex.CES.API.Core.Services.Interfaces.Imports;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System.Drawing;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using Torsavex.CES.API.Core.Services.Interfaces.Parameters;
using Torsavex.CES.API.Core.Services.Interfaces.Services;
using Torsavex.CES.API.Core.Data.Helpers;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Services;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Services.Commons;
using Torsavex.CES.API.Core.Services.Notifications;
using Torsavex.CES.API.Core.Data.Interfaces.ImportStatus;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Domain.Extensions;

namespace Torsavex.CES.API.Core.Services.Imports
{
    public partial class ImportService : IImportService
    {
        private readonly IServiceProvider serviceProvider;
        private readonly IParameterService parameterService;
        private readonly IImportStatusRepository importStatusMainRepository;
        private readonly IHubContext<NotificationsHub> notificationsHubContext;

        public ImportService(IServiceProvider serviceProvider, IParameterService parameterService, IImportStatusRepository importStatusMainRepository, IHubContext<NotificationsHub> notificationsHubContext)
        {
            this.serviceProvider = serviceProvider;
            this.parameterService = parameterService;
            this.importStatusMainRepository = importStatusMainRepository;
            this.notificationsHubContext = notificationsHubContext;

            ExcelPackage.LicenseContext = LicenseContext.Commercial;
        }

        public async Task<GenericApiResponse> SearchImportStatusAsync(int UserId)
        {
            var response = new GenericApiResponse(ErrorCodes.Success);
            response.Data = await importStatusMainRepository.Select()
                .Where(o => o.FKUserId == UserId)
                .Select(o => new ImportStatusResultModel()
                {
                    Id = o.PKImportStatusId,
                    TotalObjects = o.TotalObjects,
                    Status = o.Status,
                    Created = o.CreatedDate,
                    _errors = o.Errors,
                    FilenameInitial = o.FilenameInitial,
                    FilenameFinal = o.FilenameFinal
                }).OrderBy(i => i.Created).ToListAsync();
            
            return response;
        }

        public async Task<GenericApiResponse> GetImportStatusAsync(string Id)
        {
            string cache = await CacheManager.ImportStatus.GetAsync(Id);
            if (!string.IsNullOrEmpty(cache))
            {
                return new GenericApiResponse(cache);
            }

            Core.Data.Entities.ImportStatus.ImportStatus? status = await importStatusMainRepository.Select().FirstOrDefaultAsync(o => o.PKImportStatusId == Id);
            if (status == null)
            {
                return new GenericApiResponse(ErrorCodes.ImportStatusNotFound);
            }

            return new GenericApiResponse()
            {
                Data = new ImportStatusResultModel()
                {
                    Id = status.PKImportStatusId,
                    TotalObjects = status.TotalObjects,
                    Status = status.Status,
                    Created = status.CreatedDate,
                    _errors = status.Errors,
                    FilenameInitial = status.FilenameInitial,
                    FilenameFinal = status.FilenameFinal,
                }
            };
        }

        public async Task<GenericApiResponse> GetImportStatusFileAsync(string Id)
        {
            Core.Data.Entities.ImportStatus.ImportStatus? status = await importStatusMainRepository.Select().FirstOrDefaultAsync(a => a.PKImportStatusId == Id);
            if (status == null)
            {
                return new GenericApiResponse(ErrorCodes.ImportStatusNotFound);
            }

            string fileName = status.FilenameFinal;
            if (string.IsNullOrEmpty(fileName))
            {
                return new GenericApiResponse(ErrorCodes.ImportStatusNotFound);
            }

            byte[] file = System.IO.File.ReadAllBytes(AppDomain.CurrentDomain.BaseDirectory + "\\Import\\" + fileName);

            return new GenericApiResponse(ErrorCodes.Success)
            {
                Data = new AttachmentModel()
                {
                    Name = fileName,
                    Mime = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
                    Size = file.Length,
                    Data = Convert.ToBase64String(file)
                }
            };
        }

        public async Task<GenericApiResponse> ImportOrganizationAsync(ImportModel model)
        {
            string newId = Guid.NewGuid().ToString();

            DateTime projectStartDate = await parameterService.ProjectStartDate();

            TaskFactory taskFactory = new TaskFactory(TaskCreationOptions.LongRunning, TaskContinuationOptions.None);

            await taskFactory.StartNew(async () =>
            {
                using (IServiceScope? scope = serviceProvider.CreateScope())
                {
                    IOrganizationService? organizationService = scope.ServiceProvider.GetService<IOrganizationService>()!;
                    IOrganizationRepository? organizationRepository = scope.ServiceProvider.GetService<IOrganizationRepository>()!;
                    IImportStatusRepository? importStatusRepository = scope.ServiceProvider.GetService<IImportStatusRepository>()!;

                    ExcelPackage? package = null;
                    ExcelWorksheet? excelWorksheet = null;
                    Dictionary<string, string> listProvenance = null;
                    Dictionary<string, string> listInsourcing = null;
                    Dictionary<string, string> listModels = null;
                    Dictionary<string, string> listLockerRoomFees = null;
                    var organizations = new List<Object>();
                    var errors = new StringBuilder();
                    int currentRow = 0;

                    Core.Data.Entities.ImportStatus.ImportStatus status = new()
                    {
                        PKImportStatusId = newId,
                        FilenameInitial = model.Name,
                        FilenameFinal = "",
                        Status = ImportStates.running,
                        CreatedDate = DateTime.Now,
                        FKUserId = model.User.PKUserId,
                        CurrentRow = 0,
                        CurrentProcess = "organizações",
                        TotalObjects = 0,
                        TotalObjectSaved = 0,
                        Errors = ""
                    };

                    try
                    {
                        await importStatusRepository.AddAsync(status);

                        package = CreatePackage(model);

                        IServiceService? serviceService1 = scope.ServiceProvider.GetService<IServiceService>()!;

                        ExcelWorksheet? configsTabExcelWorksheet = package.Workbook.Worksheets.FirstOrDefault(w => w.Name == "Configs");
                        if (configsTabExcelWorksheet == null)
                        {
                            errors.AppendLine("Ficheiro Excel - Tabela de Configurações não foi encontrada.");
                            await importStatusRepository.ExecuteUpdateAsync(w => w.FKUserId == model.User.PKUserId && w.Status == ImportStates.running, x => x.SetProperty(i1 => i1.Status, ImportStates.error));
                            return;
                        }
                        else
                        {
                            listProvenance = CreateMetadata(configsTabExcelWorksheet.Name == "Configs" ? configsTabExcelWorksheet : configsTabExcelWorksheet);
                            listInsourcing = CreateMetadata(configsTabExcelWorksheet.Name == "Configs" ? configsTabExcelWorksheet.Cells[1, 4, configsTabExcelWorksheet.Dimension.End.Row, 5] : configsTabExcelWorksheet.Cells[1, 4, configsTabExcelWorksheet.Dimension.End.Row, 5]);
                            listModels = CreateMetadata(configsTabExcelWorksheet.Name == "Configs" ? configsTabExcelWorksheet.Cells[1, 7, configsTabExcelWorksheet.Dimension.End.Row, 8] : configsTabExcelWorksheet.Cells[1, 7, configsTabExcelWorksheet.Dimension.End.Row, 8]);
                            listLockerRoomFees = CreateMetadata(configsTabExcelWorksheet.Name == "Configs" ? configsTabExcelWorksheet.Cells[1, 10, configsTabExcelWorksheet.Dimension.End.Row, 11] : configsTabExcelWorksheet.Cells[1, 10, configsTabExcelWorksheet.Dimension.End.Row, 11]);
                        }

                        ExcelWorksheet? organizationsTabExcelWorksheet = package.Workbook.Worksheets.FirstOrDefault(w => w.Name == "Metadados");
                        if (organizationsTabExcelWorksheet == null)
                        {
                            organizationsTabExcelWorksheet = package.Workbook.Worksheets.FirstOrDefault(w => w.Name == "Instituições");
                            if (organizationsTabExcelWorksheet == null)
                            {
                                errors.AppendLine("Ficheiro Excel - Tabela de Metadados e/ou Instituições não foi encontrada.");
                                await importStatusRepository.ExecuteUpdateAsync(w => w.FKUserId == model.User.PKUserId && w.Status == ImportStates.running, x => x.SetProperty(i1 => i1.Status, ImportStates.error));
                                return;
                            }
                        }

                        if (model.SchemaType == (int)ESchemaType.v1)
                        {
                            #region Organizations
                            var sheet = organizationsTabExcelWorksheet.Name == "Metadados" ? organizationsTabExcelWorksheet : organizationsTabExcelWorksheet;
                            for (int rowNumber = sheet.Dimension.Start.Row + 2; rowNumber <= sheet.Dimension.End.Row; rowNumber++)
                            {
                                Organization? organization = null;
                                errors.Clear();
                                currentRow = rowNumber;
                                excelWorksheet = sheet;

                                if (string.IsNullOrEmpty((string)sheet.Cells[rowNumber, 1].Value))
                                {
                                    SetError(excelWorksheet, currentRow, errors, "A coluna \"Estado\" está vazia.");
                                    continue;
                                }

                                if (string.IsNullOrEmpty((string)sheet.Cells[rowNumber, 3].Value))
                                {
                                    SetError(excelWorksheet, currentRow, errors, "A coluna \"Nome Institução (PT)\" está vazia.");
                                    continue;
                                }

                                if (EPriceListType.MCDTs != (EPriceListType)GetValue(listProvenance, sheet.Cells[rowNumber, 18], (int)EPriceListType.MCDTs)
                                    && EPriceListType.MTDTsComuns != (EPriceListType)GetValue(listProvenance, sheet.Cells[rowNumber, 18], (int)EPriceListType.MTDTsComuns))
                                {
                                    if (string.IsNullOrEmpty((string)sheet.Cells[rowNumber, 16].Value))
                                    {
                                        SetError(excelWorksheet, currentRow, errors, "A coluna \"Referência\" está vazia.");
                                        continue;
                                    }
                                }

                                if (string.IsNullOrEmpty((string)sheet.Cells[rowNumber, 21].Value))
                                {
                                    SetError(excelWorksheet, currentRow, errors, "A coluna \"Tabela Preço\" está vazia.");
                                    continue;
                                }

                                OrganizationText? org = await organizationsTabExcelWorksheet.Workbook.Worksheets["Metadados"].Cells[currentRow, 26].GetValue<Core.Data.Entities.Organizations.OrganizationText>(organizationService.GetOrganizationByName);
                                if (org != null)
                                {
                                    OrganizationText? organizationText = org.Organization!.Texts.FirstOrDefault(t => t.Language == "pt");
                                    if (organizationText != null)
                                    {
                                        if (organizationText.Name != (string)sheet.Cells[rowNumber, 3].Value || org.Organization.Ref != (string)sheet.Cells[rowNumber, 16].Value)
                                        {
                                            Organization existingOrganization = org.Organization;
                                            org = existingOrganization.Texts.FirstOrDefault(x => x.Name == (string)sheet.Cells[rowNumber, 3].Value && x.Language == "pt");
                                            if (org == null)
                                            {
                                                org = existingOrganization.Texts.FirstOrDefault(x => x.Organization!.Ref == (string)sheet.Cells[rowNumber, 16].Value && x.Language == "pt");
                                            }
                                        }
                                    }
                                }

                                if (org != null)
                                {
                                    organization = org.Organization;
                                }

                                if (EOrganizationState.A == (EOrganizationState)GetValue(listProvenance, sheet.Cells[rowNumber, 1], (int)EOrganizationState.A))
                                {
                                    #region AddUpdate
                                    if (organization == null)
                                    {
                                        SetError(excelWorksheet, currentRow, errors, "Tentativa de alteração de instituição inexistente.");
                                        continue;
                                    }
                                    else if (organization.State != (int)EOrganizationState.Ac)
                                    {
                                        SetError(excelWorksheet, currentRow, errors, "A instituição não está ativa. Não é possivel alterar!");
                                        continue;
                                    }

                                    if (string.IsNullOrEmpty((string)sheet.Cells[rowNumber, 17].Value))
                                    {
                                        SetError(excelWorksheet, currentRow, errors, "A coluna \"Tipo de Serviço\" está vazia.");
                                        continue;
                                    }

                                    if (false == await serviceService1.EditAsync(this.createSerivceModel(organization, sheet, rowNumber, listModels, listProvenance, DateTime.Now), projectStartDate))
                                    {
                                        SetError(excelWorksheet, currentRow, errors, "Erro ao atualizar o serviço.");
                                        continue;
                                    }

                                    organization.Texts.FirstOrDefault(w => w.Language == "pt")!.Name = (string)sheet.Cells[rowNumber, 3].Value;
                                    organization.Texts.FirstOrDefault(w => w.Language == "en")!.Name = (string)sheet.Cells[rowNumber, 3].Value;
                                    organization.ObservationsInformation = (string)sheet.Cells[rowNumber, 1].Value;
                                    organization.OrganizationType.FKOrganizationTypeId = GetValue(listProvenance, sheet.Cells[rowNumber, 2], (int)EOrganizationType.MS);
                                    organization.SnsCnpUf = sheet.GetValue(8, (string)null);
                                    organization.SnsClinicalName = (string)sheet.Cells[rowNumber, 11].Value;
                                    organization.ForeignIdentifier = sheet.GetValue(12, (string)null);
                                    organization.ExternalId = sheet.GetValue(13, (string)null);
                                    organization.Ref = sheet.GetValue(16, (string)null);
                                    organization.PriceListType = GetValue(listProvenance, sheet.Cells[rowNumber, 18], (int)EPriceListType.MCDTs);
                                    organization.HasSns = GetBoolValue(sheet.Cells[rowNumber, 26], false);
                                    organization.HasLP = GetBoolValue(sheet.Cells[rowNumber, 27], false);
                                    organization.OriginalRef = organization.Ref;
                                    organization.Priority = GetValue(sheet.Cells[rowNumber, 28], (int)EOrganizationPriority.NotAssigned);
                                    #endregion
                                }
                                else
                                {
                                    if (string.IsNullOrEmpty((string)sheet.Cells[rowNumber, 16].Value))
                                    {
                                        SetError(excelWorksheet, currentRow, errors, "A coluna \"Referência\" está vazia.");
                                        continue;
                                    }

                                    OrganizationText? existingOrganizationText = await organizationsTabExcelWorksheet.Workbook.Worksheets["Metadados"].Cells[currentRow, 26].GetValue<Core.Data.Entities.Organizations.OrganizationText>(organizationService.GetOrganizationByName);
                                    if (existingOrganizationText != null && existingOrganizationText.Organization!.Ref == (string)sheet.Cells[rowNumber, 16].Value)
                                    {
                                        SetError(excelWorksheet, currentRow, errors, $"Já existe instituição {existingOrganizationText.Organization!.Ref}-{existingOrganizationText.Name}");
                                        continue;
                                    }

                                    organization = new();
                                    organization.PKOrganizationId = Guid.NewGuid().ToString();
                                    organization.ObservationsInformation = (string)sheet.Cells[rowNumber, 1].Value;
                                    organization.OrganizationType = new OrganizationType(GetValue(listProvenance, sheet.Cells[rowNumber, 2], (int)EOrganizationType.MS));
                                    organization.SnsCnpUf = sheet.GetValue(8, (string)null);
                                    organization.SnsClinicalName = (string)sheet.Cells[rowNumber, 11].Value;
                                    organization.ForeignIdentifier = sheet.GetValue(12, (string)null);
                                    organization.ExternalId = sheet.GetValue(13, (string)null);
                                    organization.PriceListType = GetValue(listProvenance, sheet.Cells[rowNumber, 18], (int)EPriceListType.MCDTs);
                                    organization.ValidateInMcdts = organization.PriceListType != (int)EPriceListType.MTDTsComuns;
                                    organization.Ref = sheet.GetValue(16, (string)null);
                                    organization.OriginalRef = organization.Ref;
                                    organization.HasPaymentRefund = true;
                                    organization.HasSns = GetBoolValue(sheet.Cells[rowNumber, 26], false);
                                    organization.HasLP = GetBoolValue(sheet.Cells[rowNumber, 27], false);
                                    organization.EntryDate = projectStartDate;
                                    organization.State = 1;
                                    organization.CreatedDate = DateTime.Now;
                                    organization.FKUserCreatedId = model.User.PKUserId;
                                    organization.Texts = new List<OrganizationText>()
                                    {
                                        new OrganizationText()
                                        {
                                            Name = (string)sheet.Cells[rowNumber, 3].Value,
                                            Language = "pt"
                                        },
                                        new OrganizationText()
                                        {
                                            Name = (string)sheet.Cells[rowNumber, 3].Value,
                                            Language = "en"
                                        }
                                    };

                                    if (string.IsNullOrEmpty((string)sheet.Cells[rowNumber, 17].Value))
                                    {
                                        SetError(excelWorksheet, currentRow, errors, "A coluna \"Tipo de Serviço\" está vazia.");
                                        continue;
                                    }

                                    if (PriceListTypeHelper.WithMCDT(organization.PriceListType))
                                    {
                                        organization.Services = new List<Service>() { serviceService1.Create(organization.Texts.FirstOrDefault(w => w.Language == "pt")!.Name, organization.Ref, projectStartDate, GetValue(listModels, sheet.Cells[rowNumber, 17], (int)EServiceModel.B), (int)EProvenance.Client), serviceService1.Create(organization.Texts.FirstOrDefault(w => w.Language == "pt")!.Name, organization.Ref, projectStartDate, GetValue(listModels, sheet.Cells[rowNumber, 17], (int)EServiceModel.A), (int)EProvenance.Before) };
                                    }
                                    else
                                    {
                                        organization.Services = new List<Service>() { serviceService1.Create(organization.Texts.FirstOrDefault(w => w.Language == "pt")!.Name, organization.Ref, projectStartDate, GetValue(listModels, sheet.Cells[rowNumber, 17], (int)EServiceModel.B), (int)EProvenance.Client) };
                                    }

                                    organization.Contacts.Add(new OrganizationContact()
                                    {
                                        FKLanguageId = LanguagesConstants.Portuguese,
                                        Responsible = (string)sheet.Cells[rowNumber, 9].Value,
                                        Contact = (string)sheet.Cells[rowNumber, 10].Value
                                    });

                                    organization.Fees.Add(new OrganizationFee()
                                    {
                                        Value = 0
                                    });

                                    organization.LockerFees.Add(new LockerRoomFee()
                                    {
                                        FKLockerRoomFeeTypeId = GetValue(listLockerRoomFees, sheet.Cells[rowNumber, 39], (int)EOrganizationCostLocker.PerMin),
                                        Value = 0
                                    });
                                }

                                organization.Logo = GetValue(sheet.Cells[rowNumber, 4], (string)null);
                                organization.FKReportHeaderId = 1;
                                organization.FKReportFooterId = 1;
                                organization.Address1 = new Address()
                                {
                                    AddressPart1 = GetValue(sheet.Cells[rowNumber, 5], (string)null),
                                    AddressPart2 = GetValue(sheet.Cells[rowNumber, 6], (string)null),
                                    Local = GetValue(sheet.Cells[rowNumber, 7], (string)null)
                                };

                                organization.ActiveIngredientCostEntityB = "3,95";
                                organization.ActiveIngredientCostEntityA = "2,95";

                                organization.FKProtocolTypeId = GetValue(listProvenance, sheet.Cells[rowNumber, 12], (int)EImportOrganizationType.NotHave);
                                organization.Certification = GetValue(sheet.Cells[rowNumber, 15], (string)null);
                                organization.PaymentMethod = null;
                                organization.HasProductPayment = true;
                                organization.HasServicePayment = true;
                                organization.FKCurrencyId = 1;
                                organization.ModeVendingMchineInternal = GetValue(sheet.Cells[rowNumber, 32], false);
                                organization.ModeVendingMchineEmpty = GetValue(sheet.Cells[rowNumber, 33], false);
                                organization.ModeMedicationLocker = GetValue(sheet.Cells[rowNumber, 34], false);
                                organization.ModeCompleteAccess = GetValue(sheet.Cells[rowNumber, 35], false);
                                organization.ModeFreeAccessNoSchedule = GetValue(sheet.Cells[rowNumber, 36], false);
                                organization.ModePhysicalFilaManagement = GetValue(sheet.Cells[rowNumber, 37], false);
                                organization.LockerFees!.FirstOrDefault()!.FKLockerRoomFeeTypeId = GetValue(listLockerRoomFees, sheet.Cells[rowNumber, 39], (int)EOrganizationCostLocker.PerMin);
                                organization.ModeHasCosts = GetValue(sheet.Cells[rowNumber, 39], false);
                                organization.ModeQuestionBee = GetValue(sheet.Cells[rowNumber, 41], false);
                                organization.PrintTag = GetValue(sheet.Cells[rowNumber, 42], false);
                                organization.QuickServiceEmpty = GetValue(sheet.Cells[rowNumber, 43], false);
                                organization.ModeInformation = GetValue(sheet.Cells[rowNumber, 44], false);
                                organization.ModePharmaVending = GetValue(sheet.Cells[rowNumber, 46], false);
                                organization.Inactive = (bool?)GetBoolValue(sheet.Cells[rowNumber, 48], false);
                                organization.PriceListImagingType = GetValue(listProvenance, sheet.Cells[rowNumber, 22], (int)1);
                                organization.PriceListLaboratoryType = GetValue(listProvenance, sheet.Cells[rowNumber, 24], (int)1);
                                if (organization.PriceListLaboratoryType == 4)
                                {
                                    organization.PriceListLaboratoryType = 1;
                                }

                                organization.HasSendEmailToTerminal = (bool?)GetBoolValue(sheet.Cells[rowNumber, 49], false);
                                organization.FKUserCreatedId = model.User.PKUserId;
                                organization.CreatedDate = DateTime.Now;
                                organization.FKUserModifiedId = model.User.PKUserId;
                                organization.ModifyDate = DateTime.Now;

                                await organizationRepository.EditAsync(organization);

                                await organizationRepository.SaveChangesAsync();
                                organizations.Add(organization);
                            }
                            #endregion
                        }

                        string newExcelFilename = await Save(package, model);

                        await organizationRepository.SaveChangesAsync();
                        if (errors.Length > 0)
                        {
                            await importStatusRepository.ExecuteUpdateAsync(w => w.FKUserId == model.User.PKUserId && w.Status == ImportStates.running, x => x.SetProperty(t => t.Status, ImportStates.done).SetProperty(t => t.FilenameFinal, newExcelFilename).SetProperty(t => t.TotalObjects, organizations.Count).SetProperty(t => t.TotalObjectSaved, organizations.Count - 1).SetProperty(t => t.Errors, errors.ToString()));
                        }
                        else
                        {
                            await importStatusRepository.ExecuteUpdateAsync(w => w.FKUserId == model.User.PKUserId && w.Status == ImportStates.running, x => x.SetProperty(t => t.Status, ImportStates.done).SetProperty(t => t.FilenameFinal, newExcelFilename).SetProperty(t => t.TotalObjects, organizations.Count).SetProperty(t => t.TotalObjectSaved, organizations.Count));
                        }

                        errors.Append(Environment.NewLine);
                    }
                    catch (Exception ex)
                    {
                        errors.Append(ex.Message + Environment.NewLine);
                        await importStatusRepository.CreateQueryBuilder().Where(w => w.FKUserId == model.User.PKUserId && w.Status == ImportStates.running && w.CreatedDate <= DateTime.Now).ExecuteUpdateAsync(x => x.SetProperty(t => t.Status, ImportStates.error).SetProperty(t => t.FilenameFinal, "").SetProperty(t => t.TotalObjects, organizations.Count).SetProperty(t => t.TotalObjectSaved, organizations.Count - 1).SetProperty(t => t.Errors, errors.ToString()));
                    }
                }
            });
            return new GenericApiResponse(ErrorCodes.Success)
            {
                Data = newId
            };
        }

        public async Task<GenericApiResponse> ImportLocationAsync(ImportModel model)
        {
            string newId = Guid.NewGuid().ToString();
            DateTime projectStartDate = await parameterService.ProjectStartDate();
            TaskFactory taskFactory = new TaskFactory(TaskCreationOptions.LongRunning, TaskContinuationOptions.None);

            await taskFactory.StartNew(async () =>
            {
                using (IServiceScope scope = serviceProvider.CreateScope())
                {
                    IOrganizationLocationService organizationLocationService = scope.ServiceProvider.GetService<IOrganizationLocationService>()!;
                    IOrganizationLocationRepository organizationLocationRepository = scope.ServiceProvider.GetService<IOrganizationLocationRepository>()!;
                    IOrganizationService organizationService = scope.ServiceProvider.GetService<IOrganizationService>()!;
                    IImportStatusRepository importStatusRepository = scope.ServiceProvider.GetService<IImportStatusRepository>()!;

                    ExcelPackage package = null;
                    int currentRow = 0;
                    var errors = new StringBuilder();
                    var returnOrg = new List<OrganizationLocation>();

                    Core.Data.Entities.ImportStatus.ImportStatus status = new Core.Data.Entities.ImportStatus.ImportStatus
                    {
                        PKImportStatusId = newId,
                        FilenameInitial = model.Name,
                        FilenameFinal = "",
                        Status = ImportStates.running,
                        CreatedDate = DateTime.Now,
                        FKUserId = model.User.PKUserId,
                        CurrentRow = 0,
                        CurrentProcess = "milestones",
                        TotalObjects = 0,
                        TotalObjectSaved = 0,
                        Errors = ""
                    };

                    try
                    {
                        await importStatusRepository.AddAsync(status);

                        package = CreatePackage(model);

                        ExcelWorksheet? excelWorksheet = package.Workbook.Worksheets.FirstOrDefault(w => w.Name == "Locais");

                        if (excelWorksheet == null)
                        {
                            errors.AppendLine("Ficheiro Excel - Tabela de Locais não foi encontrada.");
                            await Save(package, model);
                            await importStatusRepository.ExecuteUpdateAsync(w => w.FKUserId == model.User.PKUserId && w.Status == ImportStates.running, x => x.SetProperty(i1 => i1.Status, ImportStates.error));
                            return;
                        }

                        OrganizationText? organization = await excelWorksheet.Workbook.Worksheets["Locais"].Cells[2, 2].GetValue<OrganizationText>(organizationService.GetOrganizationByName);
                        if (organization == null)
                        {
                            SetError(excelWorksheet, 2, errors, "Instituição não foi encontrada.");
                            await importStatusRepository.ExecuteUpdateAsync(w => w.FKUserId == model.User.PKUserId && w.Status == ImportStates.running, x => x.SetProperty(i1 => i1.Status, ImportStates.error));
                            return;
                        }

                        for (int rowNumber = excelWorksheet.Dimension.Start.Row + 4; rowNumber <= excelWorksheet.Dimension.End.Row; rowNumber++)
                        {
                            errors.Clear();
                            currentRow = rowNumber;

                            #region Validations
                            if (string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 2].Value))
                            {
                                SetError(excelWorksheet, currentRow, errors, "A coluna \"Localização\" está vazia.");
                                continue;
                            }

                            if (string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 3].Value))
                            {
                                SetError(excelWorksheet, currentRow, errors, "A coluna \"Local Chave\" está vazia.");
                                continue;
                            }

                            if (string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 7].Value))
                            {
                                SetError(excelWorksheet, currentRow, errors, "A coluna \"Referência\" está vazia.");
                                continue;
                            }
                            #endregion

                            OrganizationLocation location = await excelWorksheet.Workbook.Worksheets["Locais"].Cells[currentRow, 7].GetValue<OrganizationLocation>(organizationLocationService.GetLocationById);

                            if (location != null)
                            {
                                location.FKOrganizationLocationTypeId = GetValue(excelWorksheet.Cells[rowNumber, 3], 0);
                                location.FKOrganizationLocationInternalTypeId = excelWorksheet.GetValue(4, (int?)null);
                                location.State = (int)EOrganizationState.Ac;
                                location.Ref = (string)(excelWorksheet.Cells[rowNumber, 7].Value ?? location.Ref);
                                location.OrganizationLocationTexts.FirstOrDefault(t => t.Language == "pt").Name = (string)(excelWorksheet.Cells[rowNumber, 5].Value ?? location.OrganizationLocationTexts.FirstOrDefault(t => t.Language == "pt").Name);
                                location.OrganizationLocationTexts.FirstOrDefault(t => t.Language == "pt").ExternalName = (string)(excelWorksheet.Cells[rowNumber, 6].Value ?? location.OrganizationLocationTexts.FirstOrDefault(t => t.Language == "pt").ExternalName);
                                location.OrganizationLocationTexts.FirstOrDefault(t => t.Language == "en").Name = (string)(excelWorksheet.Cells[rowNumber, 5].Value ?? location.OrganizationLocationTexts.FirstOrDefault(t => t.Language == "pt").Name);
                                location.OrganizationLocationTexts.FirstOrDefault(t => t.Language == "en").ExternalName = (string)(excelWorksheet.Cells[rowNumber, 6].Value ?? location.OrganizationLocationTexts.FirstOrDefault(t => t.Language == "pt").ExternalName);
                                location.HasMedicalStaff = excelWorksheet.GetValue(8, true);
                                location.ContactCollaboratorTime = (string)(excelWorksheet.Cells[rowNumber, 9].Value ?? null);
                                location.Contact = excelWorksheet.GetValue(10, (string)null);
                                location.ResponsibleCollaborator = excelWorksheet.GetValue(11, (string)null);

                                if (!string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 15].Value))
                                {
                                    location.Address1 = new Address
                                    {
                                        Address1 = excelWorksheet.GetValue(15, (string)null),
                                        Address2 = excelWorksheet.GetValue(16, (string)null),
                                        PostalCode = excelWorksheet.GetValue(17, (string)null),
                                        PostalCodeLocal = excelWorksheet.GetValue(18, (string)null),
                                        FKAddressCountryId = GetValue(excelWorksheet.Cells[rowNumber, 35], 0),
                                        Latitude = excelWorksheet.GetValue(36, (double?)null),
                                        Longitude = excelWorksheet.GetValue(37, (double?)null),
                                        FKUserCreatedId = model.User.PKUserId,
                                        CreatedDate = DateTime.Now,
                                        FKUserModifiedId = model.User.PKUserId,
                                        ModifyDate = DateTime.Now,
                                    };
                                }

                                location.FKUserModifiedId = model.User.PKUserId;
                                location.ModifyDate = DateTime.Now;
                                await organizationLocationService.EditLocationAsync(location, projectStartDate);
                            }
                            else
                            {
                                location = new OrganizationLocation();
                                location.PKOrganizationLocationId = Guid.NewGuid().ToString();
                                location.FKOrganizationLocationTypeId = GetValue(excelWorksheet.Cells[rowNumber, 3], 0);
                                location.FKOrganizationLocationInternalTypeId = excelWorksheet.GetValue(4, (int?)null);
                                location.State = (int)EOrganizationState.Ac;
                                location.Ref = (string)excelWorksheet.Cells[rowNumber, 7].Value;
                                location.CreatedDate = DateTime.Now;
                                location.Response1T = 0;
                                location.Response2T = 0;
                                location.Response3T = 0;
                                location.Response4T = 0;
                                location.CallLimitationT1 = 0;
                                location.CallLimitationT2 = 0;
                                location.CallLimitationT3 = 0;
                                location.CallLimitationT4 = 0;
                                location.CallWaitTimeT1 = 0;
                                location.CallWaitTimeT2 = 0;
                                location.CallWaitTimeT3 = 0;
                                location.CallWaitTimeT4 = 0;
                                location.OrganizationLocationTexts = new List<OrganizationLocationText>
                                {
                                    new OrganizationLocationText()
                                    {
                                        Name = (string)excelWorksheet.Cells[rowNumber, 5].Value,
                                        ExternalName = excelWorksheet.GetValue(6, (string)null),
                                        Language = "pt"
                                    },
                                    new OrganizationLocationText
                                    {
                                        Name = (string)excelWorksheet.Cells[rowNumber, 5].Value,
                                        ExternalName = excelWorksheet.GetValue(6, (string)null),
                                        Language = "en"
                                    }
                                };
                                if (!string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 15].Value))
                                {
                                    location.Address1 = new Address
                                    {
                                        Address1 = excelWorksheet.GetValue(15, (string)null),
                                        Address2 = excelWorksheet.GetValue(16, (string)null),
                                        PostalCode = excelWorksheet.GetValue(17, (string)null),
                                        PostalCodeLocal = excelWorksheet.GetValue(18, (string)null),
                                        FKAddressCountryId = GetValue(excelWorksheet.Cells[rowNumber, 35], 0),
                                        Latitude = excelWorksheet.GetValue(36, (double?)null),
                                        Longitude = excelWorksheet.GetValue(37, (double?)null),
                                        FKUserCreatedId = model.User.PKUserId,
                                        CreatedDate = DateTime.Now,
                                        FKUserModifiedId = model.User.PKUserId,
                                        ModifyDate = DateTime.Now,
                                    };
                                }

                                location.HasMedicalStaff = excelWorksheet.GetValue(8, true);
                                location.ContactCollaboratorTime = (string)excelWorksheet.Cells[rowNumber, 9].Value;
                                location.Contact = excelWorksheet.GetValue(10, (string)null);
                                location.ResponsibleCollaborator = excelWorksheet.GetValue(11, (string)null);
                                location.FKOrganizationId = organization.Organization!.PKOrganizationId;
                                location.FKUserCreatedId = model.User.PKUserId;
                                location.ModifyDate = DateTime.Now;
                                await organizationLocationService.Create(location);

                            }
                            returnOrg.Add(location);
                        }
                        var returnFile = await Save(package, model);

                        await organizationLocationRepository.SaveChangesAsync();

                        await importStatusRepository.ExecuteUpdateAsync(w => w.PKImportStatusId == newId, x => x.SetProperty(t => t.Status, ImportStates.done).SetProperty(t => t.FilenameFinal, returnFile).SetProperty(t => t.TotalObjects, excelWorksheet.Dimension.End.Row - 4).SetProperty(t => t.TotalObjectSaved, returnOrg.Count).SetProperty(t => t.Errors, errors.ToString()).SetProperty(t => t.NormalizedErrors, errors.ToString().ToNormalized()));

                    }
                    catch (Exception ex)
                    {
                        errors.Append(ex.Message + Environment.NewLine);
                        await importStatusRepository.ExecuteUpdateAsync(w => w.PKImportStatusId == newId, x => x.SetProperty(t => t.Status, ImportStates.error).SetProperty(t => t.FilenameFinal, "").SetProperty(t => t.Errors, errors.ToString()).SetProperty(t => t.NormalizedErrors, errors.ToString().ToNormalized()));
                    }

                }
            });

            return new GenericApiResponse(ErrorCodes.Success)
            {
                Data = newId
            };
        }

        public async Task<GenericApiResponse> ImportServiceAsync(ImportModel model)
        {
            string newId = Guid.NewGuid().ToString();
            DateTime projectStartDate = await parameterService.ProjectStartDate();
            TaskFactory taskFactory = new TaskFactory(TaskCreationOptions.LongRunning, TaskContinuationOptions.None);

            await taskFactory.StartNew(async () =>
            {
                using (IServiceScope scope = serviceProvider.CreateScope())
                {
                    IServiceService serviceService = scope.ServiceProvider.GetService<IServiceService>()!;
                    IServiceRepository serviceRepository = scope.ServiceProvider.GetService<IServiceRepository>()!;
                    IOrganizationRepository organizationRepository = scope.ServiceProvider.GetService<IOrganizationRepository>()!;
                    IImportStatusRepository importStatusRepository = scope.ServiceProvider.GetService<IImportStatusRepository>()!;

                    string fileNameInitial = null;
                    ExcelPackage package = null;
                    var returnOrg = new List<Object>();
                    int currentRow = 0;
                    var errors = new StringBuilder();

                    Core.Data.Entities.ImportStatus.ImportStatus status = new Core.Data.Entities.ImportStatus.ImportStatus
                    {
                        PKImportStatusId = newId,
                        FilenameInitial = model.Name,
                        FilenameFinal = "",
                        Status = ImportStates.running,
                        CreatedDate = DateTime.Now,
                        FKUserId = model.User.PKUserId,
                        CurrentRow = 0,
                        CurrentProcess = "serviços",
                        TotalObjects = 0,
                        TotalObjectSaved = 0,
                        Errors = ""
                    };
                    try
                    {
                        await importStatusRepository.AddAsync(status);

                        package = CreatePackage(model);

                        ExcelWorksheet? excelWorksheet = package.Workbook.Worksheets.FirstOrDefault(w => w.Name == "Serviços");

                        if (excelWorksheet == null)
                        {
                            errors.AppendLine("Ficheiro Excel-Tabela Serviços não foi encontrada.");
                            fileNameInitial = await Save(package, model);
                            await importStatusRepository.ExecuteUpdateAsync(w => w.FKUserId == model.User.PKUserId && w.Status == ImportStates.running, x => x.SetProperty(i1 => i1.Status, ImportStates.error));
                            return;
                        }

                        for (int rowNumber = excelWorksheet.Dimension.Start.Row + 1; rowNumber <= excelWorksheet.Dimension.End.Row; rowNumber++)
                        {
                            errors.Clear();
                            currentRow = rowNumber;

                            #region Validations
                            if (string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 2].Value))
                            {
                                fileNameInitial = await Save(package, model);
                                SetError(excelWorksheet, currentRow, errors, "A coluna \"Referência da Instituição\" está vazia.");
                                continue;
                            }

                            if (!string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 7].Value)
                                && !string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 6].Value))
                            {
                                fileNameInitial = await Save(package, model);
                                SetError(excelWorksheet, currentRow, errors, "Não pode existir valor nas colunas \"Fórmula de cálculo\" e \"Valor\" em simultâneo.");
                                continue;
                            }

                            if (string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 9].Value)
                                && string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 10].Value)
                                && string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 11].Value)
                                && string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 12].Value)
                                && string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 13].Value)
                                && string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 14].Value)
                                && string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 15].Value)
                                && string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 16].Value)
                                && string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 17].Value)
                                && string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 31].Value))
                            {
                                fileNameInitial = await Save(package, model);
                                SetError(excelWorksheet, currentRow, errors, "Deve indicar a duração do serviço.");
                                continue;
                            }

                            if (string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 22].Value)
                                && string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 24].Value)
                                && (string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 23].Value)
                                    || string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 25].Value)))
                            {
                                fileNameInitial = await Save(package, model);
                                SetError(excelWorksheet, currentRow, errors, "Deve indicar o género.");
                                continue;
                            }

                            if (string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 30].Value)
                                && string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 31].Value)
                                && (string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 32].Value)
                                    || string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 34].Value)))
                            {
                                fileNameInitial = await Save(package, model);
                                SetError(excelWorksheet, currentRow, errors, "Deve indicar a idade.");
                                continue;
                            }

                            if (string.IsNullOrEmpty((string)excelWorksheet.Cells[rowNumber, 41].Value))
                            {
                                fileNameInitial = await Save(package, model);
                                SetError(excelWorksheet, currentRow, errors, "A coluna \"Referência\" está vazia.");
                                continue;
                            }
                            #endregion

                            ulong reference = excelWorksheet.Cells[rowNumber, 41].GetValue<ulong>();
                            var refState = GetValue(excelWorksheet.Cells[rowNumber, 1], (int)0);
                            Service service = (await serviceRepository.FindAsync(y => (ulong)y.Reference == reference && (short)y.State == refState).ToListAsync()).FirstOrDefault();

                            Organization organization = (await organizationRepository.FindAsync(a => a.ForeignIdentifier == excelWorksheet.GetValue(2, (string)null) || a.Ref == excelWorksheet.GetValue(2, (string)null)).ToListAsync()).FirstOrDefault();

                            if (organization == null)
                            {
                                SetError(excelWorksheet, currentRow, errors, "Instituição não foi encontrada.");
                                continue;
                            }

                            var formularPrice = excelWorksheet.GetValue(6, (string)null);
                            var resultModel = new ServiceResultModel()
                            {
                                Ref = (string)excelWorksheet.Cells[rowNumber, 41].Value,
                                Service = service != null ? new ServiceGetResultModel()
                                {
                                    Id = service.PKServiceId,
                                    Notes = service.ServiceText.Name,
                                } : null,
                                Organization = new OrganizationItemGetResultModel()
                                {
                                    Id = organization.PKOrganizationId,
                                    Name = organization.DefaultOrganizationText?.Name
                                },
                                AuxiliaryCodeOne = excelWorksheet.GetValue(18, (string)null),
                                AuxiliaryCodeTwo = excelWorksheet.GetValue(19, (string)null),
                                GenericNameSNS = excelWorksheet.GetValue(20, (string)null),
                                ClinicalProcess = excelWorksheet.GetValue(28, (string)null),
                                FKProductSaleTypeId = excelWorksheet.GetValue(29, (int?)null),
                                PriceSpecification = excelWorksheet.GetValue(30, (string)null),
                                EntityPrice = excelWorksheet.GetValue(31, (string)null),
                                Score = excelWorksheet.GetValue(32, (string)null),
                                ShowInLockerRoom = excelWorksheet.GetValue(33, (bool?)null),
                                Nomenclature = excelWorksheet.GetValue(35, (string)null),
                                PrintTicket = excelWorksheet.GetValue(36, (bool?)null),
                                LisDescription1 = excelWorksheet.GetValue(37, (string)null),
                                LisDescription2 = excelWorksheet.GetValue(38, (string)null),
                                LisDescription3 = excelWorksheet.GetValue(39, (string)null),
                                IntegrationCode = excelWorksheet.GetValue(40, (string)null),
                                Reference = (string)excelWorksheet.Cells[rowNumber, 41].Value,
                                State = excelWorksheet.GetValue(42, ((int)EServiceState.Ac).ToString()),
                                LifeCycle = excelWorksheet.GetValue(43, ((int)ELifeCycle.Adult).ToString()),
                                LifeCycleEndYears = excelWorksheet.GetValue(47, (int?)null),
                                LisDescription4 = excelWorksheet.GetValue(51, (string)null),
                                PDT = excelWorksheet.GetValue(52, (string)null),
                                PharmaceuticalForm = excelWorksheet.GetValue(53, (string)null),
                                HierarchyLevel = excelWorksheet.GetValue(54, (string)null),
                                ExternalName = excelWorksheet.GetValue(55, (string)null),
                                DefaultResponsibleName = excelWorksheet.GetValue(56, (string)null),
                                DefaultResponsibleEmail = excelWorksheet.GetValue(57, (string)null),
                                DefaultResponsibleWebsite = excelWorksheet.GetValue(58, (string)null),
                                DefaultResponsibleFileLink = excelWorksheet.GetValue(59, (string)null),
                                DefaultResponsibleNotes = excelWorksheet.GetValue(60, (string)null),
                            };

                            if (service == null)
                            {
                                resultModel.Genders = await FormularUtils.ParseGenders(formularPrice);
                                resultModel.Ages = await FormularUtils.ParseAges(formularPrice);
                                resultModel.ServiceDurations = await FormularUtils.ParseServiceDuration(formularPrice);
                            }
                            else
                            {
                                resultModel.Genders = await FormularUtils.MergeGenders(formularPrice, service.ServiceGenders!.ToList());
                                resultModel.Ages = await FormularUtils.MergeAges(formularPrice, service.ServiceAges!.ToList());
                                resultModel.ServiceDurations = await FormularUtils.MergeServiceDurations(formularPrice, service.ServiceDurations.Select(s => new ServiceDurationModel() { Hours = s.Hours, Minutes = s.Minutes, Seconds = s.Seconds, ClinicalActOtherChargeIds = s.ServiceDurationOtherCharge.Select(o => o.FKClinicalActOtherChargeId).ToList(), ClinicalActWTypeIds = s.ServiceDurationClinicalActWaitingType.Select(o => o.FKClinicalActWTypeId).ToList(), UnitCostEntity = s.UnitCostEntity, VAT = s.VAT }).AsEnumerable());
                            }

                            if (!ReferenceServiceValidation.IsValid(resultModel.Ref, resultModel.Organization.Id, service?.PKServiceId))
                            {
                                SetError(excelWorksheet, currentRow, errors, "A referência do serviço é inválida.");
                                continue;
                            }

                            if (resultModel.Genders != null)
                            {
                                if (!resultModel.Genders.IsValid())
                                {
                                    SetError(excelWorksheet, currentRow, errors, "O género não é válido.");
                                    continue;
                                }
                            }

                            if (resultModel.Ages != null)
                            {
                                if (!resultModel.Ages.IsValid())
                                {
                                    SetError(excelWorksheet, currentRow, errors, "A idade não é válida.");
                                    continue;
                                }
                            }

                            if (resultModel.ServiceDurations != null)
                            {
                                if (!resultModel.ServiceDurations.IsValid())
                                {
                                    SetError(excelWorksheet, currentRow, errors, "A duração do serviço não é válida.");
                                    continue;
                                }
                            }

                            if (service != null)
                            {
                                await serviceService.EditAsync(resultModel, DateTime.UtcNow);
                            }
                            else
                            {
                                service = serviceService.MapModelToService(resultModel, projectStartDate);
                                service.FKOrganizationId = organization.PKOrganizationId;
                                service.DefaultService = false;
                                await serviceService.Create(service);
                            }
                            returnOrg.Add(service);
                        }

                        string returnFile = await Save(package, model);
                        await serviceRepository.SaveChangesAsync();
                        await importStatusRepository.ExecuteUpdateAsync(w => w.PKImportStatusId == newId, x => x.SetProperty(t => t.Status, ImportStates.done).SetProperty(t => t.FilenameFinal, returnFile).SetProperty(t => t.TotalObjects, excelWorksheet.Dimension.End.Row - 1).SetProperty(t => t.TotalObjectSaved, returnOrg.Count).SetProperty(t => t.Errors, errors.ToString()).SetProperty(t => t.NormalizedErrors, errors.ToString().ToNormalized()));

                    }
                    catch (Exception ex)
                    {
                        errors.Append(ex.Message + Environment.NewLine);
                        await importStatusRepository.ExecuteUpdateAsync(w => w.PKImportStatusId == newId, x => x.SetProperty(t => t.Status, ImportStates.error).SetProperty(t => t.FilenameFinal, "").SetProperty(t => t.Errors, errors.ToString()).SetProperty(t => t.NormalizedErrors, errors.ToString().ToNormalized()));
                    }
                }
            });

            return new GenericApiResponse(ErrorCodes.Success)
            {
                Data = newId
            };
        }

        public async Task<GenericApiResponse> ImportPointOfCareAsync(ImportModel model)
        {
            string newId = Guid.NewGuid().ToString();
            DateTime projectStartDate = await parameterService.ProjectStartDate();
            TaskFactory taskFactory = new TaskFactory(TaskCreationOptions.LongRunning, TaskContinuationOptions.None);

            await taskFactory.StartNew(() =>
            {
                using IServiceScope scope = serviceProvider.CreateScope();
                return Task.CompletedTask;
            });

            return new GenericApiResponse(ErrorCodes.Success)
            {
                Data = newId
            };
        }

        #region Auxiliar methods
        private static ExcelPackage CreatePackage(ImportModel model)
        {
            FileInfo originalFile = null;
            if (string.IsNullOrEmpty(model.Data))
            {
                originalFile = new FileInfo(Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "\\Import\\", "*.xlsx").Where(@file => !Path.GetFileName(@file).Contains("PROCESSED")).FirstOrDefault());
            }

            if (string.IsNullOrEmpty(model.Data))
            {
                return new ExcelPackage(originalFile);
            }
            return new ExcelPackage(new MemoryStream(Convert.FromBase64String(model.Data)));
        }

        private async static Task<string> Save(ExcelPackage package, ImportModel model)
        {
            FileInfo originalFile = null;
            if (string.IsNullOrEmpty(model.Data))
            {
                originalFile = new FileInfo(Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "\\Import\\", "*.xlsx").Where(@file => !Path.GetFileName(@file).Contains("PROCESSED")).FirstOrDefault());
            }

            string newExcelFilename;
            if (originalFile != null)
            {
                newExcelFilename = $"{Path.GetFileNameWithoutExtension(originalFile.Name)}_PROCESSED_{DateTime.Now:yyyymmdd_hhmm}{originalFile.Extension}";
                var path = new FileInfo(originalFile.DirectoryName + "\\" + newExcelFilename);
                await package.SaveAsAsync(path);
            }
            else
            {
                model.Name = string.IsNullOrEmpty(model.Name) ? "ficheiro" : model.Name;
                newExcelFilename = $"{Path.GetFileNameWithoutExtension(model.Name)}_PROCESSED_{DateTime.Now:yyyymmdd_hhmm}.xlsx";
                var path = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "\\Import\\" + newExcelFilename);
                await package.SaveAsAsync(path);
            }

            return newExcelFilename;
        }

        private static void SetError(ExcelWorksheet ws, int i, StringBuilder errors, string v)
        {
            ws.Cells[i, 25].Value = v;
            SetRed(ws, i);
            errors.AppendLine(v);
        }

        private static Dictionary<string, string> CreateMetadata(ExcelWorksheet excelWorksheet)
        {
            var list = new Dictionary<string, string>();

            for (int rowNumber = excelWorksheet.Dimension.Start.Row + 1; rowNumber <= excelWorksheet.Dimension.End.Row; rowNumber++)
            {
                list.Add(excelWorksheet.Cells[rowNumber, 1].Text, excelWorksheet.Cells[rowNumber, 2].Text);
            }

            return list;
        }

        private static T GetValue<T>(ExcelRange cell, T defaultValue)
        {
            var cellValue = cell.Value;
            if (cellValue == null || string.IsNullOrEmpty(cellValue.ToString()))
            {
                return defaultValue;
            }
            return (T)Convert.ChangeType(cellValue, typeof(T));
        }

        private static string GetValue(ExcelRange cell, string defaultValue)
        {
            var cellValue = GetValue<string>(cell, defaultValue);
            if (!string.IsNullOrEmpty(cellValue))
            {
                cellValue = cellValue.Trim();
            }
            return cellValue;
        }

        private static T GetValue<T>(Dictionary<string, string> list, ExcelRange cell, T defaultValue)
        {
            var record = list.FirstOrDefault(l => l.Value == cell.Text.ToString());
            if (!record.Equals(default(KeyValuePair<string, string>)))
            {
                Type objectType = typeof(T);
                if (Nullable.GetUnderlyingType(objectType) != null)
                {
                    if (string.IsNullOrEmpty(cell.Text.ToString()))
                    {
                        return defaultValue;
                    }
                    objectType = Nullable.GetUnderlyingType(objectType);
                }

                return (T)Convert.ChangeType(record.Key, objectType);
            }
            return defaultValue;

        }

        private static bool GetBoolValue(ExcelRange cell, bool defaultValue)
        {
            string text = cell.Text;
            if (string.IsNullOrEmpty(text))
            {
                return defaultValue;
            }

            text = text.ToLower();
            if (new List<string>()
            {
                "sim",
                "não",
            }.Contains(text))
            {
                return text == "sim";
            }

            return defaultValue;
        }

        private static void SetRed(ExcelWorksheet ws, int rowNumber)
        {
            ExcelFill fill = ws.Cells[rowNumber, 1, rowNumber, ws.Dimension.End.Column].Style.Fill;
            fill.PatternType = ExcelFillStyle.Solid;
            fill.BackgroundColor.SetColor(Color.Red);
        }
        #endregion
    }
}
