/*
 * Imports services from an uploaded Excel workbook, one row of the "Servicos" sheet at a time, and
 * reports progress for the import id passed in as newId. Each row is checked for a service name
 * and a parent organisation. It is rejected if that name pair already exists in the database or if
 * the parent is unknown. Otherwise the service is created, or reused when an earlier row created
 * it, then updated from the row's columns and moved through the approval states. An in-memory list
 * of name/id entries is shared across rows so each database lookup is done once per distinct name.
 * Progress and accumulated errors go to the status cache and the SignalR client after every row,
 * and at the end the status record is persisted and the workbook is saved.
 */
using OfficeOpenXml;
using Torsavex.CES.API.Core.Data.Entities.ImportStatus;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.ImportStatus;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Imports;
using Torsavex.CES.API.Core.Domain.Models.Services;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.Core.Services.Interfaces.Imports;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using Torsavex.CES.API.Core.Services.Interfaces.Services;
using System.Text;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Imports
{
    public partial class ImportService : IImportService
    {

        public async Task Process(ImportModel model, string newId, DateTime projectStartDate)
        {
            try
            {
                // Every repository and the service are resolved from one new scope that lasts for
                // the whole method, so all rows share the same scoped instances.
                using var scope = serviceProvider.CreateScope();
                var serviceService = scope.ServiceProvider.GetRequiredService<IServiceService>();
                var serviceRepository = scope.ServiceProvider.GetRequiredService<IServiceRepository>();
                var organizationRepository = scope.ServiceProvider.GetRequiredService<IOrganizationRepository>();
                var importRepository = scope.ServiceProvider.GetRequiredService<IImportStatusRepository>();

                // The SignalR connection is looked up by user id followed by username. When
                // nothing is found, the import still runs but no progress messages are pushed.
                var connectionId = await CacheManager.SignalRSessions.GetAsync($"{model.UserIdentity.Id}{model.UserIdentity.Username}");

                using ExcelPackage package = CreatePackage(model);

                //fetch data
                var worksheet = package.Workbook.Worksheets["Servicos"];
                // Only this sheet is required. The four metadata sheets below are passed to
                // CreateMetadata whether or not they are present.
                if (worksheet == null) throw new Exception($"Cannot find Worksheet: Servicos");

                //metadata data
                var metadataEconomicSector = CreateMetadata(package.Workbook.Worksheets["ListaAtividades_Económicas"]);
                var metadataBusinessArea = CreateMetadata(package.Workbook.Worksheets["Area.Negocio"]);
                var metadataCategory = CreateMetadata(package.Workbook.Worksheets["Categoria"]);
                var metadataSubcategory = CreateMetadata(package.Workbook.Worksheets["SubCategoria"]);

                // Holds one entry per service/parent name pair and one per parent organisation
                // name, so later rows with the same names skip the database.
                var servicesAndParents = new List<Object>();
                // Holds the entries for pairs that were found already in the database, so repeated
                // rows for those pairs are rejected without another query.
                var existingServices = new HashSet<Object>();
                // Collects every row's error text. It is copied into the status after each row and
                // at the end.
                var sb = new StringBuilder();

                Service entity = null;
                // The worksheet's last used row includes the header, so a sheet ending at row 6
                // gives numRows = 5 data rows.
                var numRows = worksheet.Dimension.End.Row - 1; //ignore header row

                // The status object is mutated in place for the whole run. Its serialized form is
                // what the cache and the client receive.
                var impHelper = new ImportStatus
                {
                    PKImportStatusId = newId,
                    FKUserId = model.UserIdentity.Id,
                    CreatedDate = DateTime.Now,
                    TotalObjects = numRows,
                    FilenameInitial = model.Name
                };
                // The status is cached and stored before any row runs, so a poller using newId
                // sees the import from its start.
                await CacheManager.ImportStatus.SetAsync(newId, impHelper.Serialized);
                await importRepository.AddAsync(impHelper, true);

                Log.OnInfo("Initiating Processing Service Import");

                // Data rows start at 2 because row 1 is the header.
                for (int row = 2; row <= worksheet.Dimension.End.Row; row++)
                {
                    // Progress is computed before the row is handled, using integer division. With
                    // numRows = 5, row 2 gives 20 and row 6 gives 100.
                    impHelper.Status = (row - 1) * 100 / numRows;
                    impHelper.Errors = sb.ToString();
                    await CacheManager.ImportStatus.SetAsync(newId, impHelper.Serialized);
                    // A push is sent only when a connection id was found. The same check is
                    // repeated after the loop.
                    if (!string.IsNullOrEmpty(connectionId) && notificationsHubContext.Clients.Client(connectionId) != null)
                    {
                        await notificationsHubContext.Clients.Client(connectionId).SendAsync("SendImportStatus", impHelper.Serialized);
                    }

                    #region Detect Errors in excel

                    // Holds the shared entry for this row's pair once it is known. Later steps
                    // read and update its ids through this reference.
                    Object findParent = null;

                    // Column 3 holds the service name and column 1 the parent organisation name.
                    // An empty string is passed as the fallback for both.
                    var servico = GetValue(worksheet.Cells[row, 3], "");
                    var entidadeTutelar = GetValue(worksheet.Cells[row, 1], "");

                    try
                    {
                        if (string.IsNullOrEmpty(servico))
                        {
                            SetError(worksheet, row, sb, $"Necessário preencher nome do serviço na linha {row}");
                            continue; //Nao tem nome o serviço
                        }
                        if (string.IsNullOrEmpty(entidadeTutelar))
                        {
                            SetError(worksheet, row, sb, $"Necessário preencher nome da entidade tutelar na linha {row}");
                            continue; //Nao tem entidadeTutelar
                        }
                        // A name pair counts as already handled once it is in servicesAndParents, either
                        // because it was found in the database earlier in this run or because an
                        // earlier row created it. For a pair already seen, the database lookup is
                        // skipped: a pair found in the database is rejected again, and one created
                        // by an earlier row goes on to update the same service.
                        if (!servicesAndParents.ContainsName(servico, entidadeTutelar))
                        {
                            // Matches on the Portuguese text of both the service and its parent,
                            // lowercasing both sides for the comparison.
                            entity = await serviceRepository.Select()
                                    .Include(x => x.ServiceTexts)
                                    .Include(x => x.FkOrganizationParent)
                                    .ThenInclude(x => x.OrganizationTexts)
                                    .Where(o => o.ServiceTexts.Any(t => t.Language == "pt" && EF.Functions.Like(t.Name.ToLower(), servico.ToLower())) &&
                                                o.FkOrganizationParent.OrganizationTexts.Any(t => t.Language == "pt" && EF.Functions.Like(t.Name.ToLower(), entidadeTutelar.ToLower())))
                                    .FirstOrDefaultAsync();

                            // A service that already exists in the database with the same name and
                            // parent is recorded in servicesAndParents and then rejected for this row. A
                            // later row with the same pair skips this lookup and is rejected as
                            // well.
                            if (entity != null)
                            {
                                // The entry records the existing ids so the pair is known for
                                // later rows. The row still goes on to be rejected.
                                findParent = servicesAndParents.AddNew(new Object
                                {
                                    Name = servico,
                                    IdVersion = new IdVersion(entity.PkServiceId, entity.PkServiceVersion),
                                    ParentName = entidadeTutelar,
                                    ParentIdVersion = new IdVersion(entity.FkOrganizationParentId, entity.FkOrganizationParentVersion)
                                }); ;//já existe
                                existingServices.Add(findParent);
                                SetError(worksheet, row, sb, $"Já existe na base de dados um serviço com o nome {servico} com a entidade tutelar {entidadeTutelar} igual na linha {row}");
                                continue;
                            }
                        }
                        else if (existingServices.Contains(servicesAndParents.Get(servico, entidadeTutelar)))
                        {
                            SetError(worksheet, row, sb, $"Já existe na base de dados um serviço com o nome {servico} com a entidade tutelar {entidadeTutelar} igual na linha {row}");
                            continue;
                        }

                        // The parent organisation is looked up once per distinct name and then
                        // served from servicesAndParents. An unknown parent rejects the row before anything
                        // is created.
                        if (!servicesAndParents.ContainsParentName(entidadeTutelar))
                        {
                            // Uses the same lowercased Portuguese LIKE match as the service
                            // lookup, but on organisation names only.
                            var parentEntity = await organizationRepository.Select()
                                    .Include(x => x.OrganizationTexts)
                                    .Where(o => o.OrganizationTexts.Any(t => t.Language == "pt" && EF.Functions.Like(t.Name.ToLower(), entidadeTutelar.ToLower())))
                                    .FirstOrDefaultAsync();
                            if (parentEntity == null)
                            {
                                SetError(worksheet, row, sb, $"Ainda não existe esta entidade tutelar com o nome {entidadeTutelar} na linha {row}");
                                continue; //não existe a entidade tutelar
                            }
                            // This entry has a parent but no service name, so later rows find it
                            // by parent name, and GetParent supplies its ids when a service is
                            // created.
                            servicesAndParents.Add(new Object
                            {
                                ParentName = entidadeTutelar,
                                ParentIdVersion = new IdVersion(parentEntity.PkOrganizationId, parentEntity.PkOrganizationVersion)
                            });
                        }

                        // Holds the result of each service call below in turn. Every result is
                        // checked before the next step runs.
                        GenericApiResponse ret = null;

                        #endregion

                        // This is the same check as above, but a pair first found in the database
                        // has been added to servicesAndParents by now, so only pairs that have never been
                        // seen reach the create branch.
                        if (!servicesAndParents.ContainsName(servico, entidadeTutelar))
                        {
                            //criar novo
                            var createModel = new ServiceCreateModel
                            {
                                Texts = new List<ServiceTextsModel>
                            {
                                new ServiceTextsModel
                                {
                                        // Only the Portuguese text is filled from the sheet:
                                        // abbreviation from column 2, description from column 21
                                        // and version comments from column 22. The English text
                                        // carries only its language.
                                        Language = LanguagesEnum.pt.ToString(),
                                        Abreviation = GetValue(worksheet.Cells[row, 2], ""),
                                        Name = servico,
                                        Description = GetValue(worksheet.Cells[row, 21], ""),
                                        VersionComments = GetValue(worksheet.Cells[row, 22], ""),
                                },
                                    new ServiceTextsModel
                                {
                                        Language = LanguagesEnum.en.ToString(),
                                }
                            },
                                UserIdentity = model.UserIdentity,
                            };
                            // On failure the row stops here, so nothing is added to the shared
                            // list and a later row with the same names tries to create it again.
                            ret = await serviceService.CreateAsync(createModel);
                            if (ret.Code != ErrorCodes.NoErrors)
                            {
                                sb.AppendLine($"Erro na criação do serviço com o nome {servico} na linha {row}: {ret.Description}");
                                continue; //nao criou a entidade e como tal nao importa o resto
                            }
                            // The new entry combines the created service's id and version with the
                            // parent ids stored when the parent was first resolved.
                            var id = ret.Data;
                            findParent = servicesAndParents.AddNew(new Object
                            {
                                Name = servico,
                                IdVersion = new IdVersion(id.ServiceId, id.ServiceVersion),
                                ParentName = entidadeTutelar,
                                ParentIdVersion = servicesAndParents.GetParent(entidadeTutelar).ParentIdVersion
                            });
                        }
                        else //existente
                        {
                            // Reaching this branch means an earlier row in this run created the
                            // pair, so this row updates that same service.
                            findParent = servicesAndParents.Get(servico, entidadeTutelar);
                        }

                        //obter a versao atual da base de dados
                        ret = await serviceService.GetAsync(new ServiceGetModel
                        {
                            ServiceId = findParent.IdVersion.Id,
                            ServiceVersion = findParent.IdVersion.Version,
                            UserIdentity = model.UserIdentity
                        });
                        // The current version is read back because the update below resends its
                        // texts and the transitions depend on its record state.
                        if (ret.Code != ErrorCodes.NoErrors)
                        {
                            SetError(worksheet, row, sb, $"Erro na obtenção do serviço com o nome {servico} na linha {row}: {ret.Description}");
                            continue; //não fez update na publi
                        }

                        // The texts from this result are sent back unchanged in the update. Its
                        // RecordStateTypeId decides which state changes follow.
                        var entityGet = ret.Data as ServiceGetResultModel;

                        //tratar do serviço
                        var updateModel = new ServiceUpdateModel
                        {
                            ServiceId = findParent.IdVersion.Id,
                            ServiceVersion = findParent.IdVersion.Version,
                            StartDate = GetValue(worksheet.Cells[row, 7], projectStartDate),
                            EndDate = GetValue<DateTime?>(worksheet.Cells[row, 8], default),
                            ServiceTypeId = GetValue<int?>(metadataBusinessArea, worksheet.Cells[row, 4], 22),
                            ServiceCategoryId = GetValue<int?>(metadataSubcategory, worksheet.Cells[row, 6], default) ?? GetValue<int?>(metadataCategory, worksheet.Cells[row, 5], 105),
                            EconomicActivityId = GetValue<int?>(metadataEconomicSector, worksheet.Cells[row, 10], 1776),
                            ServiceActive = GetBoolValue(worksheet.Cells[row, 9], true),
                            Texts = entityGet.Texts,
                            Organization = new IdVersion
                            {
                                Id = findParent.ParentIdVersion?.Id,
                                Version = findParent.ParentIdVersion?.Version
                            },
                            StateSupport = !GetBoolValue(worksheet.Cells[row, 12], true) ? null : new ServiceSupportModel
                            {
                                Url = GetValue(worksheet.Cells[row, 13], ""),
                                ExternalSystemId = GetValue(worksheet.Cells[row, 14], ""),
                                IsStateSupport = true,
                                ProcessId = GetValue(worksheet.Cells[row, 15], ""),
                            },
                            Virtual = !GetBoolValue(worksheet.Cells[row, 16], true) ? null : new ServiceVirtualModel
                            {
                                Url = GetValue(worksheet.Cells[row, 17], ""),
                                ExternalSystemId = GetValue(worksheet.Cells[row, 18], ""),
                                ProcessId = GetValue(worksheet.Cells[row, 19], ""),
                                CanExecutedByThirdParty = GetBoolValue(worksheet.Cells[row, 20], true),
                                IsVirtual = true
                            },
                            Generic1 = GetValue(worksheet.Cells[row, 23], ""),
                            Generic2 = GetValue(worksheet.Cells[row, 24], ""),
                            Generic3 = GetValue(worksheet.Cells[row, 25], ""),
                            UserIdentity = model.UserIdentity
                        };

                        // The update uses start and end dates from columns 7 and 8, with the
                        // project start date as the start default. Business area, category and
                        // economic activity are resolved through the metadata sheets from columns
                        // 4, 5 and 10. A non-null subcategory from column 6 takes precedence over
                        // the category. Active status comes from column 9. State support comes
                        // from columns 12 to 15 and virtual channel data from columns 16 to 20.
                        // When column 12 or 16 reads false, that part is sent as null. Generic
                        // fields come from columns 23 to 25.
                        ret = await serviceService.UpdateAsync(updateModel);
                        if (ret.Code != ErrorCodes.NoErrors)
                        {
                            SetError(worksheet, row, sb, $"Erro na actualização do servico com o nome {servico} na linha {row}: {ret.Description}");
                            continue; //não fez update na publi
                        }

                        // When the update returns ids, the shared entry is switched to them. The
                        // state changes below, and any later row with the same pair, then act on
                        // that version.
                        if (ret.Data != null)
                        {
                            var id = ret.Data;
                            // Because findParent is the same object held in the shared list, this
                            // change is visible to every later lookup of the pair.
                            findParent.IdVersion = new IdVersion(id.ServiceId, id.ServiceVersion);

                        }

                        // The three state checks run in sequence, and each success rewrites the
                        // local state. A Draft service therefore moves through Submitted and
                        // PendingApproval to Approved in one row. A service that starts at
                        // Submitted skips this first step.
                        if (entityGet.RecordStateTypeId == (int)RecordStateTypeEnum.Draft)
                        {
                            //Passar para Submetido
                            ret = await serviceService.ChangeStateAsync(new ServiceChangeStateModel
                            {
                                ServiceId = findParent.IdVersion.Id,
                                ServiceVersion = findParent.IdVersion.Version,
                                RecordStateId = (int)RecordStateTypeEnum.Submitted,
                                UserIdentity = model.UserIdentity
                            }, true);
                            if (ret.Code != ErrorCodes.NoErrors)
                            {
                                SetError(worksheet, row, sb, $"Erro ao passar para Submitted do servico com o nome {servico} na linha {row}: {ret.Description}");
                                continue; //não fez update na publi
                            }
                            else
                            {
                                // Only the local copy changes, so that the next check picks up the
                                // new state.
                                entityGet.RecordStateTypeId = (int)RecordStateTypeEnum.Submitted;
                            }
                        }
                        // This step also runs for services that were already Submitted when they
                        // were read back.
                        if (entityGet.RecordStateTypeId == (int)RecordStateTypeEnum.Submitted)
                        {
                            //Passar para Aprovado
                            ret = await serviceService.ChangeStateAsync(new ServiceChangeStateModel
                            {
                                ServiceId = findParent.IdVersion.Id,
                                ServiceVersion = findParent.IdVersion.Version,
                                RecordStateId = (int)RecordStateTypeEnum.PendingApproval,
                                UserIdentity = model.UserIdentity
                            }, true);
                            if (ret.Code != ErrorCodes.NoErrors)
                            {
                                SetError(worksheet, row, sb, $"Erro ao passar para Approval do servico com o nome {servico} na linha {row}: {ret.Description}");
                                continue; //não fez update na publi
                            }
                            else
                            {
                                entityGet.RecordStateTypeId = (int)RecordStateTypeEnum.PendingApproval;
                            }
                        }
                        // A service read back in any other state, such as one already approved,
                        // gets no state change.
                        if (entityGet.RecordStateTypeId == (int)RecordStateTypeEnum.PendingApproval)
                        {
                            //Passar para Publicado
                            ret = await serviceService.ChangeStateAsync(new ServiceChangeStateModel
                            {
                                ServiceId = findParent.IdVersion.Id,
                                ServiceVersion = findParent.IdVersion.Version,
                                RecordStateId = (int)RecordStateTypeEnum.Approved,
                                UserIdentity = model.UserIdentity
                            }, true);
                            if (ret.Code != ErrorCodes.NoErrors)
                            {
                                // A duplicate name/description failure is not reported as an error
                                // for the row. Instead, the transition is sent again carrying the
                                // key that the failed call returned in its data.
                                if (ret.Code == ErrorCodes.DuplicateNameDescriptionValidation)
                                {
                                    // The key is taken from the failed response's data. It is
                                    // passed as OverrideDuplicate on the second request.
                                    var key = ret.Data;
                                    //forcar publicaçao
                                    ret = await serviceService.ChangeStateAsync(new ServiceChangeStateModel
                                    {
                                        ServiceId = findParent.IdVersion.Id,
                                        ServiceVersion = findParent.IdVersion.Version,
                                        RecordStateId = (int)RecordStateTypeEnum.Approved,
                                        OverrideDuplicate = key.key,
                                        UserIdentity = model.UserIdentity
                                    }, true);
                                }
                                else
                                {
                                    SetError(worksheet, row, sb, $"Erro ao passar para Published do servico com o nome {servico} na linha {row}: {ret.Description}");
                                    continue; //não fez update na publi
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception while handling one row is recorded against that row, and
                        // the loop goes on with the next row.
                        SetError(worksheet, row, sb, $"Erro ao tratar do servico entidade com o nome {servico} na linha {row}: {ex.Message}");
                        continue; //não fez update na publi
                    }
                }
                // After the loop the status is forced to 100, whatever rows failed, and the full
                // error text is published one last time.
                Log.OnInfo("End Processing Service Import");
                impHelper.Status = 100;
                impHelper.Errors = sb.ToString();
                await CacheManager.ImportStatus.SetAsync(newId, impHelper.Serialized);
                if (!string.IsNullOrEmpty(connectionId) && notificationsHubContext.Clients.Client(connectionId) != null)
                {
                    await notificationsHubContext.Clients.Client(connectionId).SendAsync("SendImportStatus", impHelper.Serialized);
                }
                // The workbook is saved after all rows, including whatever the SetError calls
                // changed in it. The name that Save returns is stored as the final file name.
                impHelper.FilenameFinal = await Save(package, model);
                // The stored status record is updated only on this path. The initial insert
                // happened before the loop.
                await importRepository.UpdateAsync(impHelper);
            }
            catch (Exception ex)
            {
                Log.OnError(ex);
                // On a failure outside the per-row handling, the cached status for newId is
                // replaced by the exception message instead of a serialized status.
                await CacheManager.ImportStatus.SetAsync(newId, ex.Message);
            }
        }

    }
}
