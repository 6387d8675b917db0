/*
 * Imports organizations from the Entidades worksheet of an uploaded workbook, one row per entity,
 * and runs in the background with its own service scope. Each row is checked by its name (column
 * 5) and parent name (column 6) against earlier rows and the database. A new entity is then
 * created, filled in by an update with the other columns, and moved through the record states up
 * to publication. An in-memory list of name/parent records links rows to ids, so a row can name an
 * earlier row as its parent. Progress and the error text so far go to a cache entry keyed by the
 * import id, and to the user's SignalR connection when one is known. At the end the workbook is
 * saved and the stored status is updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Torsavex.CES.API.Core.Domain.Extensions;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Torsavex.CES.API.Core.Services.Imports
{
    public partial class ImportService : Interfaces.Imports.IImportService
    {
        /// <summary>
        /// Because the method is async void, the caller cannot await it or observe its exceptions,
        /// so every failure has to be caught inside. newId keys both the cache entry and the stored
        /// import status. projectStartDate is the start-date fallback passed for every row.
        /// </summary>
        private async void Import(Domain.Models.Imports.ImportModel model, string newId, DateTime projectStartDate)
        {
            try
            {
                // A scope of its own keeps the repositories and organization service resolved
                // below alive for the whole run, apart from whoever started it. It is disposed
                // when the method exits.
                using var scope = serviceProvider.CreateScope();

                var organizationService = scope.ServiceProvider.GetRequiredService<Interfaces.Organizations.IOrganizationService>();
                var organizationRepository = scope.ServiceProvider.GetRequiredService<Data.Interfaces.Organizations.IOrganizationRepository>();
                var importStatusRepository = scope.ServiceProvider.GetRequiredService<Data.Interfaces.ImportStatus.IImportStatusRepository>();
                // The SignalR connection is looked up once, under the user id concatenated with
                // the username. If none is cached, progress is only written to the cache.
                var connectionId = await Domain.Helpers.CacheManager.SignalRSessions.GetAsync($"{model.UserIdentity.Id}{model.UserIdentity.Username}");

                using var package = CreatePackage(model);

                // Only the Entidades sheet is required. A missing one throws into the outer catch,
                // which stores the message under newId. The lookup sheets below are passed to
                // CreateMetadata and feed the GetValue calls of the update.
                var worksheetOrgs = package.Workbook.Worksheets["Entidades"] ?? throw new Exception("Cannot find Worksheet: Entidades");
                var orgsGroupName = CreateMetadata(package.Workbook.Worksheets["Entidades.Grupos"]);
                var orgsTypes = CreateMetadata(package.Workbook.Worksheets["Entidades.Tipos"]);
                var economicActivity = CreateMetadata(package.Workbook.Worksheets["ListaAtividades_Económicas"]);
                var divisionType = CreateMetadata(package.Workbook.Worksheets["Divisões.Tipos"]);
                var islands = CreateMetadata(package.Workbook.Worksheets["Divisões.Ilha"]);
                var counties = CreateMetadata(package.Workbook.Worksheets["Divisões.Concelho"]);
                var parishes = CreateMetadata(package.Workbook.Worksheets["Divisões.Freguesia"]);
                // createdObjects maps entity names, alone or paired with a parent name, to id and
                // version for this run. It holds both records created here and ones found in the
                // database. existingOrgs holds the records that already existed in the database as
                // the same name/parent pair.
                var createdObjects = new List<Object>();
                var existingOrgs = new HashSet<Object>();
                var sbErros = new StringBuilder();
                // Counts data rows without the header in row 1. The loop below runs only when at
                // least one data row exists, so the progress division that uses this count never
                // divides by zero.
                var currentRows = worksheetOrgs.Dimension.End.Row - 1;
                var importStatus = new Data.Entities.ImportStatus.ImportStatus
                {
                    PKImportStatusId = newId,
                    FKUserId = model.UserIdentity.Id,
                    CreatedDate = DateTime.Now,
                    TotalObjects = currentRows,
                    FilenameInitial = model.Name,
                    
                };
                // The status reaches the cache before it is saved to the repository, so a client
                // polling newId can find it as soon as processing starts.
                await Domain.Helpers.CacheManager.ImportStatus.SetAsync(newId, importStatus.Serialized);

                await importStatusRepository.AddAsync(importStatus, true);

                Logger.Log.OnInfo("Initiating Processing Organization Import");

                // Rows are handled strictly in order from row 2. A row can therefore only use a
                // parent that an earlier row created or that is already in the database.
                for (var row = 2; row <= worksheetOrgs.Dimension.End.Row; row++)
                {
                    // Column 5 holds the entity's name and column 6 its parent's name, and both
                    // drive all the duplicate and parent checks below.
                    var di = new
                    {
                        entidade = GetValue(worksheetOrgs.Cells[row, 5], ""),
                        entidadeTutelar = GetValue(worksheetOrgs.Cells[row, 6], ""),
                    };

                    Object parentOrg = null;

                    // Progress is computed before the row is processed, using integer division.
                    // With 10 data rows, row 2 reports 1*100/10 = 10 and row 11 reports 100 before
                    // it is handled. Errors holds only what earlier rows produced.
                    importStatus.Status = ((row - 1) * 100 / currentRows);
                    importStatus.Errors = sbErros.ToString();

                    await Domain.Helpers.CacheManager.ImportStatus.SetAsync(newId, importStatus.Serialized);

                    // The send sits outside the per-row try. An exception thrown while sending
                    // therefore ends the whole import in the outer catch, not just this row.
                    if (!string.IsNullOrEmpty(connectionId) && notificationsHubContext.Clients.Client(connectionId) != null)
                    {
                        await notificationsHubContext.Clients.Client(connectionId).SendAsync("SendImportStatus", importStatus.Serialized);
                    }

                    // Any exception in this block becomes an error for this row through the catch
                    // below, so one bad row does not stop the loop.
                    try
                    {
                        if (string.IsNullOrEmpty(di.entidade))
                        {
                            SetError(worksheetOrgs, row, sbErros, $"Necessário preencher nome da entidade na linha {row}");
                            continue;
                        }

                        // A row with no parent claims to be the root. It is refused when an
                        // approved organization with neither parent id nor parent version already
                        // exists. That root is then recorded under its name so later rows can use
                        // it as their parent.
                        if (string.IsNullOrEmpty(di.entidadeTutelar))
                        {
                            var org0 = await organizationRepository.Select()
                                .Where(o => o.FkOrganizationParentId == null && o.FkOrganizationParentVersion == null && o.FkRecordStateTypeId == (int)Domain.Enums.RecordStateTypeEnum.Approved)
                                .FirstOrDefaultAsync();

                            if (org0 != null)
                            {
                                if (!createdObjects.ContainsName(org0.Name))
                                {
                                    createdObjects.Add(new Object
                                    {
                                        Name = org0.Name,
                                        IdVersion = new Domain.Models.IdVersion(org0.PkOrganizationId, org0.PkOrganizationVersion),
                                    });
                                }

                                SetError(worksheetOrgs, row, sbErros, $"Já existe na base de dados um entidade que é pai de todos ('Região Exemplo'?) na linha {row}");
                                continue;
                            }
                        }

                        if (di.entidade == di.entidadeTutelar)
                        {
                            SetError(worksheetOrgs, row, sbErros, $"Entidade {di.entidade} tem o mesmo nome da Entidade Tutelar {di.entidadeTutelar} na linha {row}");
                            continue;
                        }
                        else
                        {
                            // When the name/parent pair is new to this run, the database is
                            // searched for an organization with that Portuguese name whose parent
                            // has the given Portuguese name. EF.Functions.Like takes the cell text
                            // as the whole pattern. It matches the text as the database collation
                            // compares it, and any % or _ in the text acts as a wildcard.
                            if (!createdObjects.ContainsName(di.entidade, di.entidadeTutelar))
                            {
                                var org2 = await organizationRepository.Select()
                                    .Include(x => x.OrganizationTexts)
                                    .Include(x => x.FkOrganizationParent)
                                    .ThenInclude(x => x.OrganizationTexts)
                                    .Where(o =>
                                        o.OrganizationTexts.Any(t => t.Language == "pt" && EF.Functions.Like(t.Name, di.entidade)) &&
                                        o.FkOrganizationParent.OrganizationTexts.Any(t => t.Language == "pt" && EF.Functions.Like(t.Name, di.entidadeTutelar)))
                                    .FirstOrDefaultAsync();

                                if (org2 != null)
                                {
                                    // The existing pair is still recorded so later rows naming it
                                    // as a parent can resolve it without a query, even though this
                                    // row, and any later row with the same pair, is reported as a
                                    // duplicate.
                                    parentOrg = createdObjects.AddNew(new Object
                                    {
                                        Name = di.entidade,
                                        IdVersion = new Domain.Models.IdVersion(org2.PkOrganizationId, org2.PkOrganizationVersion),
                                        ParentName = di.entidadeTutelar,
                                        ParentIdVersion = new Domain.Models.IdVersion(org2.FkOrganizationParentId, org2.FkOrganizationParentVersion),
                                    });
                                    existingOrgs.Add(parentOrg);

                                    SetError(worksheetOrgs, row, sbErros, $"Já existe na base de dados uma entidade com o nome {di.entidade} com a entidade tutelar {di.entidadeTutelar} igual na linha {row}");
                                    continue;
                                }
                            }
                            else if (existingOrgs.Contains(createdObjects.Get(di.entidade, di.entidadeTutelar)))
                            {
                                // Reached when the pair was recorded earlier in this run from a
                                // database match rather than created here, so the repeated row
                                // gets the same duplicate error as the first one.
                                SetError(worksheetOrgs, row, sbErros, $"Já existe na base de dados uma entidade com o nome {di.entidade} com a entidade tutelar {di.entidadeTutelar} igual na linha {row}");
                                continue;
                            }
                            
                            // se encontrar deve ser erro para já existente, se não encontrar deve dar erro de pai não existente, se encontrar deve preencher o nome
                            if (!createdObjects.ContainsName(di.entidadeTutelar))
                            {
                                // The parent must already be known, either from this run or from
                                // the database, or the row cannot be linked. A parent found here
                                // is recorded with its id so that further children resolve it
                                // without a query.
                                var org3 = await organizationRepository.Select()
                                    .Include(x => x.OrganizationTexts)
                                    .Where(o =>
                                        o.OrganizationTexts.Any(t => t.Language == "pt" && EF.Functions.Like(t.Name, di.entidadeTutelar)))
                                    .FirstOrDefaultAsync();

                                if (org3 == null)
                                {
                                    // A parent missing from both this run and the database is an
                                    // error. Parents must therefore appear above their children in
                                    // the sheet unless they are already stored.
                                    SetError(worksheetOrgs, row, sbErros, $"Ainda não existe esta entidade tutelar com o nome {di.entidadeTutelar} na linha {row}");
                                    continue;
                                }
                                else
                                {
                                    // ParentName stays null when FkOrganizationParent is null on
                                    // the found record. Only the Portuguese text of that parent is
                                    // used.
                                    createdObjects.Add(new Object
                                    {
                                        Name = di.entidadeTutelar,
                                        IdVersion = new Domain.Models.IdVersion(org3.PkOrganizationId, org3.PkOrganizationVersion),
                                        ParentName = org3.FkOrganizationParent?.OrganizationTexts.FirstOrDefault(t => t.Language == "pt").Name,
                                        ParentIdVersion = new Domain.Models.IdVersion(org3.FkOrganizationParentId, org3.FkOrganizationParentVersion),
                                    });
                                }
                            }
                        }

                        // resultCreate stays null when the pair was already created earlier in
                        // this run. That row reuses the record and repeats only the update and the
                        // state steps, with its own cell values.
                        Domain.Models.GenericApiResponse? resultCreate = null;

                        if (!createdObjects.ContainsName(di.entidade, di.entidadeTutelar))
                        {
                            // Create only sets the texts: Portuguese from columns 4, 5, 11, 12, 13
                            // and 24, plus an empty English entry. All other fields are filled by
                            // the update that follows.
                            resultCreate = await organizationService.CreateAsync(new Domain.Models.Organizations.OrganizationCreateModel()
                            {
                                Texts = new List<Domain.Models.Organizations.OrganizationTextsModel>()
                                {
                                    new Domain.Models.Organizations.OrganizationTextsModel()
                                    {
                                        // The language code comes from the enum name, which gives
                                        // "pt" here and matches the literal used by the database
                                        // searches above.
                                        Language = Domain.Enums.LanguagesEnum.pt.ToString(),
                                        Abreviation = GetValue(worksheetOrgs.Cells[row, 4], ""),
                                        Name = GetValue(worksheetOrgs.Cells[row, 5], ""),
                                        Description = GetValue(worksheetOrgs.Cells[row, 11], ""),
                                        Legislation = GetValue(worksheetOrgs.Cells[row, 12], ""),
                                        Mission = GetValue(worksheetOrgs.Cells[row, 13], ""),
                                        VersionComments = GetValue(worksheetOrgs.Cells[row, 24], ""),
                                    },
                                    new Domain.Models.Organizations.OrganizationTextsModel()
                                    {
                                        Language = Domain.Enums.LanguagesEnum.en.ToString(),
                                    },
                                },                                
                                UserIdentity = model.UserIdentity,
                            });

                            // A failed create is appended to the error text directly, not through
                            // SetError, and the row is skipped. Nothing is added to
                            // createdObjects, so a later row with the same pair tries the create
                            // again.
                            if (resultCreate.Code != Domain.Enums.ErrorCodes.Ok)
                            {
                                sbErros.AppendLine($"Erro na criação de entidade com o nome {di.entidade} na linha {row}: {resultCreate.Description}");
                                continue;
                            }

                            // The create result's Data is read dynamically for OrganizationId and
                            // OrganizationVersion. The new record is linked to the parent record
                            // that the parent checks above placed in createdObjects under the
                            // parent's name.
                            dynamic o3 = resultCreate.Data;

                            parentOrg = createdObjects.AddNew(new Object
                            {
                                Name = di.entidade,
                                IdVersion = new Domain.Models.IdVersion(o3.OrganizationId, o3.OrganizationVersion),
                                ParentName = di.entidadeTutelar,
                                ParentIdVersion = createdObjects.Get(di.entidadeTutelar).IdVersion,
                            });
                        }
                        else
                            parentOrg = createdObjects.Get(di.entidade, di.entidadeTutelar);

                        // The organization is read back so the update can resend its current
                        // texts. Its record state also decides which state transitions follow.
                        var resultGet = await organizationService.GetAsync(new Domain.Models.Organizations.OrganizationGetModel()
                        {
                            OrganizationId = parentOrg.IdVersion.Id,
                            OrganizationVersion = parentOrg.IdVersion.Version,
                            UserIdentity = model.UserIdentity,
                        });

                        // A failed read is reported on the row. A record created just above
                        // remains in the database and in createdObjects, so a later row with the
                        // same pair reuses it instead of creating another.
                        if (resultGet.Code != Domain.Enums.ErrorCodes.Ok)
                        {
                            SetError(worksheetOrgs, row, sbErros, $"Erro na obtenção de entidade com o nome {di.entidade} na linha {row}: {resultGet.Description}");
                            continue;
                        }

                        // If Data is not an OrganizationGetResultModel, org is null and the update
                        // below throws into the row catch.
                        var org = resultGet.Data as Domain.Models.Organizations.Settings.OrganizationGetResultModel;

                        // Every field except the texts is read from the row, and each GetValue
                        // call is given a fallback as its last argument. The metadata variants
                        // also take the matching lookup sheet first. The texts are the ones read
                        // back, so columns 4, 5, 11, 12, 13 and 24 are not applied again here. The
                        // parent link comes from the record's ParentIdVersion, and its id and
                        // version are null when that is null.
                        var resultUpdate = await organizationService.UpdateAsync(new Domain.Models.Organizations.OrganizationUpdateModel()
                        {
                            OrganizationId = parentOrg.IdVersion.Id,
                            OrganizationVersion = parentOrg.IdVersion.Version,
                            Nipc = GetValue(worksheetOrgs.Cells[row, 1], "999999990"),
                            GroupName = GetValue(orgsGroupName, worksheetOrgs.Cells[row, 2], 1),
                            OrganizationTypeId = GetValue(orgsTypes, worksheetOrgs.Cells[row, 3], 1),
                            StartDate = GetValue(worksheetOrgs.Cells[row, 7], projectStartDate),
                            EndDate = GetValue(worksheetOrgs.Cells[row, 8], (DateTime?)null),
                            OrganizationPublic = GetBoolValue(worksheetOrgs.Cells[row, 9], true),
                            EconomicActivityId = GetValue(economicActivity, worksheetOrgs.Cells[row, 10], 1776),
                            DivisionTypeId = GetValue(divisionType, worksheetOrgs.Cells[row, 14], (int?)1),
                            DivisionId = GetValue(worksheetOrgs.Cells[row, 15], (int?)1),
                            CanHavePointsOfCare = false,
                            CanHaveServices = false,
                            OrganizationActive = true,
                            Address = new Domain.Models.AddressModel()
                            {
                                ZipCode = GetValue(worksheetOrgs.Cells[row, 16], "0000-000"),
                                IslandId = GetValue(islands, worksheetOrgs.Cells[row, 17], (int?)8),
                                CountyId = GetValue(counties, worksheetOrgs.Cells[row, 18], (int?)25),
                                ParishId = GetValue(parishes, worksheetOrgs.Cells[row, 19], (int?)36),
                                Locality = GetValue(worksheetOrgs.Cells[row, 20], "Localidade Exemplo"),
                                Address = GetValue(worksheetOrgs.Cells[row, 21], "Rua Exemplo, 1"),
                                Latitude = GetValue(worksheetOrgs.Cells[row, 22], "0"),
                                Longitude = GetValue(worksheetOrgs.Cells[row, 23], "0"),
                            },
                            Texts = org.Texts,
                            ParentOrganization = new Domain.Models.IdVersion()
                            {
                                Id = parentOrg.ParentIdVersion?.Id,
                                Version = parentOrg.ParentIdVersion?.Version,
                            },
                            UserIdentity = model.UserIdentity,
                        });

                        if (resultUpdate.Code != Domain.Enums.ErrorCodes.Ok)
                        {
                            SetError(worksheetOrgs, row, sbErros, $"Erro na actualização de entidade com o nome {di.entidade} na linha {row}: {resultUpdate.Description}");
                            continue;
                        }

                        // An update can return a new id and version. The record is switched to
                        // them so the state changes below address the version the update produced.
                        if (resultUpdate.Data != null)
                        {
                            dynamic o2 = resultUpdate.Data;

                            parentOrg.IdVersion = new Domain.Models.IdVersion(o2.OrganizationId, o2.OrganizationVersion);
                        }

                        // The transitions run in sequence within one row. Each success sets
                        // org.RecordStateTypeId locally to the next state, so the following check
                        // fires. A Draft record goes through state ids 3, 4 and 5 in turn, and a
                        // PendingApproval record goes only through 5. A record in any other state,
                        // such as Approved, keeps its state.
                        if (org.RecordStateTypeId == (int)Domain.Enums.RecordStateTypeEnum.Draft) // Draft -> Submitted
                        {
                            var resultChange = await organizationService.ChangeStateAsync(new Domain.Models.Organizations.OrganizationChangeStateModel()
                            {
                                OrganizationId = parentOrg.IdVersion.Id,
                                OrganizationVersion = parentOrg.IdVersion.Version,
                                RecordStateId = 3,
                                UserIdentity = model.UserIdentity,
                            }, true);

                            if (resultChange.Code != Domain.Enums.ErrorCodes.Ok)
                            {
                                SetError(worksheetOrgs, row, sbErros, $"Erro ao passar para Submitted de entidade com o nome {di.entidade} na linha {row}: {resultChange.Description}");
                                continue;
                            }

                            org.RecordStateTypeId = (int)Domain.Enums.RecordStateTypeEnum.Submitted;
                        }

                        if (org.RecordStateTypeId == (int)Domain.Enums.RecordStateTypeEnum.Submitted) // Submitted -> Approval
                        {
                            var resultChange = await organizationService.ChangeStateAsync(new Domain.Models.Organizations.OrganizationChangeStateModel()
                            {
                                OrganizationId = parentOrg.IdVersion.Id,
                                OrganizationVersion = parentOrg.IdVersion.Version,
                                RecordStateId = 4,
                                UserIdentity = model.UserIdentity,
                            }, true);

                            if (resultChange.Code != Domain.Enums.ErrorCodes.Ok)
                            {
                                SetError(worksheetOrgs, row, sbErros, $"Erro ao passar para Approval de entidade com o nome {di.entidade} na linha {row}: {resultChange.Description}");
                                continue;
                            }

                            org.RecordStateTypeId = (int)Domain.Enums.RecordStateTypeEnum.PendingApproval;
                        }

                        if (org.RecordStateTypeId == (int)Domain.Enums.RecordStateTypeEnum.PendingApproval) // Approval -> Published
                        {
                            var resultChange = await organizationService.ChangeStateAsync(new Domain.Models.Organizations.OrganizationChangeStateModel()
                            {
                                OrganizationId = parentOrg.IdVersion.Id,
                                OrganizationVersion = parentOrg.IdVersion.Version,
                                RecordStateId = 5,
                                UserIdentity = model.UserIdentity,
                            }, true);

                            if (resultChange.Code != Domain.Enums.ErrorCodes.Ok)
                            {
                                // Code -106 carries a key in its Data. Publishing is then retried
                                // once with that key as OverrideDuplicate, and the row gets no
                                // error.
                                if ((int)resultChange.Code == -106)
                                {
                                    dynamic key = resultChange.Data;

                                    var resultChange2 = await organizationService.ChangeStateAsync(new Domain.Models.Organizations.OrganizationChangeStateModel()
                                    {
                                        OrganizationId = parentOrg.IdVersion.Id,
                                        OrganizationVersion = parentOrg.IdVersion.Version,
                                        RecordStateId = 5,

                                        OverrideDuplicate = key.key,

                                        UserIdentity = model.UserIdentity,
                                    }, true);
                                }
                                else
                                {
                                    SetError(worksheetOrgs, row, sbErros, $"Erro ao passar para Published de entidade com o nome {di.entidade} na linha {row}: {resultChange.Description}");
                                    continue;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception raised while handling the row is reported against that
                        // row, and the loop goes on with the next one.
                        SetError(worksheetOrgs, row, sbErros, $"Erro ao tratar de entidade com o nome {di.entidade} na linha {row}: {ex.GetExceptionMessages()}");
                        continue;
                    }
                }

                Logger.Log.OnInfo("End Processing Organization Import");

                // After the loop the status is set to 100 with the full error text and sent the
                // same way as the per-row progress. Only this message carries the errors of the
                // last row.
                importStatus.Status = 100;
                importStatus.Errors = sbErros.ToString();

                await Domain.Helpers.CacheManager.ImportStatus.SetAsync(newId, importStatus.Serialized);

                if (!string.IsNullOrEmpty(connectionId) && notificationsHubContext.Clients.Client(connectionId) != null)
                {
                    await notificationsHubContext.Clients.Client(connectionId).SendAsync("SendImportStatus", importStatus.Serialized);
                }

                // The workbook is saved after all rows are done, and the name returned by Save is
                // kept as FilenameFinal. The stored import status record changes only at this
                // point.
                importStatus.FilenameFinal = await Save(package, model);

                await importStatusRepository.UpdateAsync(importStatus);
            }
            catch (Exception e)
            {
                // On a failure outside the row handling, the cache entry under newId is
                // overwritten with plain exception text, not a serialized status. The stored
                // import status keeps the values it had when it was added.
                Logger.Log.OnError(e);

                await Domain.Helpers.CacheManager.ImportStatus.SetAsync(newId, e.GetExceptionMessages());
            }
        }
    }
}
