/*
 * Imports sites from the "Sites" worksheet of an uploaded workbook, one row per site. For each row
 * it creates or reuses a location, fills in its address and coordinates, and moves draft records
 * to another state. ProcessLocationImportAsync resolves the location, organisation and
 * import-status services from one scope. It keeps an in-memory list of organisations and sites
 * already resolved, so each repeated name is looked up in the database once, and it collects row
 * errors in one shared text buffer. Progress is cached under newId before each row and pushed to
 * the user's SignalR connection when one is known. At the end the workbook is saved and the
 * import-status record is updated.
 */
using Torsavex.CES.API.Core.Data.Entities.ImportStatus;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.ImportStatus;
using Torsavex.CES.API.Core.Data.Interfaces.Locations;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Imports;
using Torsavex.CES.API.Core.Domain.Models.Locations;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.Core.Services.Interfaces.Imports;
using Torsavex.CES.API.Core.Services.Interfaces.Locations;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Imports
{

    public partial class ImportService : IImportService
    {
        /// <summary>
        /// Runs the whole import for one upload. newId keys both the cached status and the
        /// ImportStatus row, and projectStartDate becomes the StartDate of every site that gets
        /// updated. Failures inside a single row are caught in the loop, so the remaining rows
        /// still run.
        /// </summary>
        private async Task ProcessLocationImportAsync(ImportModel model, ContextHubParameters chp, string newId, DateTime projectStartDate)
        {
            try
            {
                // The scope is disposed when the try block ends, so the services and repositories
                // resolved here are shared by all rows of this import.
                using var scope = chp.serviceProvider.CreateScope();
                var locationService = scope.ServiceProvider.GetRequiredService<ILocationService>();
                var repositorLocation = scope.ServiceProvider.GetRequiredService<ILocationRepository>();
                var repositorOrganization = scope.ServiceProvider.GetRequiredService<IOrganizationRepository>();
                var repositorImportStatus = scope.ServiceProvider.GetRequiredService<IImportStatusRepository>();

                // The cache key is the user's id followed directly by the username. When no
                // session is found, the connection id is empty and no progress is pushed.
                var connectionId = await CacheManager.SignalRSessions.GetAsync($"{model.UserIdentity.Id}{model.UserIdentity.Username}");

                using var package = CreatePackage(model);
                // A missing sheet throws, and the outer catch turns that into a cached error
                // message. No ImportStatus row has been added yet at that point.
                var worksheet = package.Workbook.Worksheets["Sites"];
                if (worksheet == null)
                    throw new Exception("Cannot find Worksheet: Sites");

                // Only the island sheet's result is kept. It is passed to GetValue together with
                // column 9 to produce IslandId.
                var islands = CreateMetadata(package.Workbook.Worksheets["Divisões.Ilha"]);
                CreateMetadata(package.Workbook.Worksheets["Divisões.Concelho"]);
                CreateMetadata(package.Workbook.Worksheets["Divisões.Freguesia"]);

                // objects holds one entry per resolved organisation and per resolved site, each
                // with its name and id/version. existingSites marks the site entries that were
                // already in the database before this import.
                var objects = new List<Object>();
                var existingSites = new HashSet<Object>();
                var errors = new StringBuilder();
                // Row 1 is the header, so a sheet ending at row 11 has 10 data rows. With only a
                // header, total is 0 and the loop below never runs, so the progress division is
                // never reached.
                var total = worksheet.Dimension.End.Row - 1;

                var importStatus = new ImportStatus()
                {
                    PKImportStatusId = newId,
                    FKUserId = model.UserIdentity.Id,
                    CreatedDate = DateTime.Now,
                    TotalObjects = total,
                    FilenameInitial = model.Name
                };

                // The status is cached and inserted before any row runs. The database row is
                // written again only after the loop.
                await CacheManager.ImportStatus.SetAsync(newId, importStatus.Serialized);
                await repositorImportStatus.AddAsync(importStatus, true);

                Log.OnInfo("Initiating Processing Location Import");

                for (var row = 2; row <= worksheet.Dimension.End.Row; row++)
                {
                    // Progress reflects the row about to start. With total 10, row 2 reports 10%
                    // and row 11 reports 100%. The error text gathered so far is sent along with
                    // it.
                    importStatus.Status = (row - 1) * 100 / total;
                    importStatus.Errors = errors.ToString();
                    await CacheManager.ImportStatus.SetAsync(newId, importStatus.Serialized);

                    if (!string.IsNullOrEmpty(connectionId) && chp.notificationsHubContext.Clients.Client(connectionId) != null)
                        await chp.notificationsHubContext.Clients.Client(connectionId).SendAsync("SendImportStatus", importStatus.Serialized);

                    Object current = null;
                    // Column 2 holds the site name and column 1 its organisation. Both default to
                    // empty, which rejects the row in the checks below.
                    var patrimonio = GetValue(worksheet.Cells[row, 2], "");
                    var entidadeTutelar = GetValue(worksheet.Cells[row, 1], "");

                    try
                    {
                        if (string.IsNullOrEmpty(patrimonio))
                        {
                            SetError(worksheet, row, errors, $"Necessário preencher nome do patrimonio na linha {row}");
                            continue;
                        }

                        if (string.IsNullOrEmpty(entidadeTutelar))
                        {
                            SetError(worksheet, row, errors, $"Necessário preencher nome da entidade tutelar na linha {row}");
                            continue;
                        }

                        // The database is searched only for a site/organisation pair not yet seen
                        // in this import. Only Portuguese texts are compared, both sides are
                        // lowered, and LIKE is used, so % or _ in a name act as wildcards. The
                        // first match wins.
                        if (!objects.ContainsName(patrimonio, entidadeTutelar))
                        {
                            var existing = await repositorLocation.Select()
                                .Include(x => x.LocationTexts)
                                .Include(x => x.FkOrganizationParent)
                                .ThenInclude(x => x.OrganizationTexts)
                                .Where(o =>
                                    o.LocationTexts.Any(t => t.Language == "pt" && EF.Functions.Like(t.Name.ToLower(), patrimonio.ToLower())) &&
                                    o.FkOrganizationParent.OrganizationTexts.Any(t => t.Language == "pt" && EF.Functions.Like(t.Name.ToLower(), entidadeTutelar.ToLower())))
                                .FirstOrDefaultAsync();

                            if (existing != null)
                            {
                                // A site that already exists is still recorded, so later rows with
                                // the same name and organisation are rejected without querying
                                // again. This row itself is marked as an error and skipped.
                                current = objects.AddNew(new Object()
                                {
                                    Name = patrimonio,
                                    IdVersion = new IdVersion(existing.PkLocationId, existing.PkLocationVersion),
                                    ParentName = entidadeTutelar,
                                    ParentIdVersion = new IdVersion(existing.FkOrganizationParentId, existing.FkOrganizationParentVersion)
                                });
                                existingSites.Add(current);
                                SetError(worksheet, row, errors, $"Já existe na base de dados um patrimonio com o nome {patrimonio} com a entidade tutelar {entidadeTutelar} igual na linha {row}");
                                continue;
                            }
                        }

                        // When the organisation is not found, nothing is added to objects. Every
                        // later row naming it therefore queries again and fails with the same
                        // message.
                        if (!objects.ContainsParentName(entidadeTutelar))
                        {
                            var organization = await repositorOrganization.Select()
                                .Include(x => x.OrganizationTexts)
                                .Where(o => o.OrganizationTexts.Any(t => t.Language == "pt" && EF.Functions.Like(t.Name.ToLower(), entidadeTutelar.ToLower())))
                                .FirstOrDefaultAsync();

                            if (organization == null)
                            {
                                SetError(worksheet, row, errors, $"Ainda não existe esta entidade tutelar com o nome {entidadeTutelar} na linha {row}");
                                continue;
                            }

                            // This entry records only the organisation, with no site name.
                            // GetParent uses it when the site entry is built below.
                            objects.Add(new Object()
                            {
                                ParentName = entidadeTutelar,
                                ParentIdVersion = new IdVersion(organization.PkOrganizationId, organization.PkOrganizationVersion)
                            });
                        }

                        GenericApiResponse createResult = null;
                        // This is false for the first row of a new pair, which creates the site.
                        // It is true for a repeat of a pair from an earlier row, which reuses that
                        // entry.
                        if (!objects.ContainsName(patrimonio, entidadeTutelar))
                        {
                            // The new location gets a Portuguese text carrying the sheet's name
                            // and an empty English text. Address, dates and the rest are filled by
                            // the update step below.
                            var locationCreateModel = new LocationCreateModel()
                            {
                                Texts = new List<LocationTextsModel>()
                                {
                                    new LocationTextsModel()
                                    {
                                        Language = LanguagesEnum.pt.ToString(),
                                        Abreviation = string.Empty,
                                        Name = patrimonio,
                                        Description = string.Empty,
                                        VersionComments = string.Empty
                                    },
                                    new LocationTextsModel()
                                    {
                                        Language = LanguagesEnum.en.ToString()
                                    }
                                },
                                UserIdentity = model.UserIdentity
                            };

                            createResult = await locationService.CreateAsync(locationCreateModel);
                            if (createResult.Code != ErrorCodes.Success)
                            {
                                // The row stops here with nothing added to objects for this site,
                                // so a later row with the same pair tries creation again.
                                errors.AppendLine($"Erro na criação do patrimonio com o nome {patrimonio} na linha {row}: {createResult.Description}");
                                continue;
                            }

                            var created = createResult.Data;
                            current = objects.AddNew(new Object()
                            {
                                Name = patrimonio,
                                IdVersion = new IdVersion(created.Id, created.Version),
                                ParentName = entidadeTutelar,
                                ParentIdVersion = objects.GetParent(entidadeTutelar).ParentIdVersion
                            });
                        }
                        else
                        {
                            // A repeated pair updates the same site again. For two rows naming the
                            // same site and organisation, the second row's address, coordinates
                            // and other cells overwrite those of the first.
                            current = objects.Get(patrimonio, entidadeTutelar);
                            if (existingSites.Contains(current))
                            {
                                SetError(worksheet, row, errors, $"Já existe na base de dados um patrimonio com o nome {patrimonio} com a entidade tutelar {entidadeTutelar} igual na linha {row}");
                                continue;
                            }
                        }

                        // The site is reread so that its current texts and record state are
                        // available. Both are read from before the update.
                        var getResult = await locationService.GetAsync(new LocationGetModel()
                        {
                            LocationId = current.IdVersion.Id,
                            LocationVersion = current.IdVersion.Version,
                            UserIdentity = model.UserIdentity
                        });
                        if (getResult.Code != ErrorCodes.Success)
                        {
                            SetError(worksheet, row, errors, $"Erro na obtenção do patrimonio com o nome {patrimonio} na linha {row}: {getResult.Description}");
                            continue;
                        }

                        var location = getResult.Data as LocationGetResultModel;

                        // Columns 4 and 3 form the address, in that order, joined by a space.
                        // Column 5 is the zip code, 6 the county, 7 the parish, 8 the locality, 9
                        // the island, and 10 and 11 the latitude and longitude. Each GetValue gets
                        // a fallback value along with the cell, and the coordinate fallbacks are
                        // strings using a comma as decimal separator. When ParentIdVersion is
                        // null, both Organization fields are null.
                        var locationUpdateModel = new LocationUpdateModel()
                        {
                            LocationId = current.IdVersion.Id,
                            LocationVersion = current.IdVersion.Version,
                            StartDate = projectStartDate,
                            EndDate = null,
                            LocationTypeId = 1,
                            LocationActive = true,
                            ZipCode = GetValue(worksheet.Cells[row, 5], "0000-000"),
                            IslandId = GetValue<int?>(islands, worksheet.Cells[row, 9], 8),
                            CountyId = GetValue<int>(worksheet.Cells[row, 6], 25),
                            ParishId = GetValue<int>(worksheet.Cells[row, 7], 36),
                            Locality = GetValue(worksheet.Cells[row, 8], "Ponta Delgada"),
                            Address = GetValue(worksheet.Cells[row, 4], "Edifício Central") + " " + GetValue(worksheet.Cells[row, 3], "Rua Principal"),
                            Latitude = GetValue(worksheet.Cells[row, 10], "37,00000000"),
                            Longitude = GetValue(worksheet.Cells[row, 11], "-25,00000000"),
                            Texts = location.Texts,
                            Organization = new IdVersion()
                            {
                                Id = current.ParentIdVersion?.Id,
                                Version = current.ParentIdVersion?.Version
                            },
                            UserIdentity = model.UserIdentity
                        };

                        var updateResult = await locationService.UpdateAsync(locationUpdateModel);
                        if (updateResult.Code != ErrorCodes.Success)
                        {
                            SetError(worksheet, row, errors, $"Erro na actualização do patrimonio com o nome {patrimonio} na linha {row}: {updateResult.Description}");
                            continue;
                        }

                        // The update may return a new id and version. Storing them on the shared
                        // entry means the state change below, and any later repeat row, use the
                        // updated record.
                        if (updateResult.Data != null)
                        {
                            var updated = updateResult.Data;
                            current.IdVersion = new IdVersion(updated.Id, updated.Version);
                        }

                        // Only drafts are moved, judged by the state read before the update.
                        // Records in any other state keep their state.
                        if (location.RecordStateTypeId == (int)RecordStateTypeEnum.Draft)
                        {
                            var changeStateResult = await locationService.ChangeStateAsync(new LocationChangeStateModel()
                            {
                                LocationId = current.IdVersion.Id,
                                LocationVersion = current.IdVersion.Version,
                                RecordStateId = 5,
                                UserIdentity = model.UserIdentity
                            }, true);

                            if (changeStateResult.Code != ErrorCodes.Success)
                            {
                                // Any failure other than a duplicate ends the row. For a
                                // duplicate, the same state change is sent again with the
                                // duplicate's key set as OverrideDuplicate.
                                if (changeStateResult.Code != ErrorCodes.DuplicateFound)
                                {
                                    SetError(worksheet, row, errors, $"Erro ao passar para Published do patrimonio com o nome {patrimonio} na linha {row}: {changeStateResult.Description}");
                                    continue;
                                }

                                var duplicate = changeStateResult.Data;
                                changeStateResult = await locationService.ChangeStateAsync(new LocationChangeStateModel()
                                {
                                    LocationId = current.IdVersion.Id,
                                    LocationVersion = current.IdVersion.Version,
                                    RecordStateId = 5,
                                    OverrideDuplicate = duplicate.key,
                                    UserIdentity = model.UserIdentity
                                }, true);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the row, including one from the database queries, is
                        // recorded against that row, and the loop moves on to the next row.
                        SetError(worksheet, row, errors, $"Erro ao tratar do patrimonio entidade com o nome {patrimonio} na linha {row}: {ex.GetExceptionMessages("")}");
                    }
                }

                Log.OnInfo("End Processing Location Import");

                // Status is set to 100 with the full error text here. The last loop pass set its
                // progress before processing its row, so that row's errors were not yet included.
                importStatus.Status = 100;
                importStatus.Errors = errors.ToString();
                await CacheManager.ImportStatus.SetAsync(newId, importStatus.Serialized);

                if (!string.IsNullOrEmpty(connectionId) && chp.notificationsHubContext.Clients.Client(connectionId) != null)
                    await chp.notificationsHubContext.Clients.Client(connectionId).SendAsync("SendImportStatus", importStatus.Serialized);

                // Save returns the output file name and runs only after every row has been
                // processed. If it throws, the database row keeps its initial values and the cache
                // receives the exception message.
                importStatus.FilenameFinal = await Save(package, model);
                await repositorImportStatus.UpdateAsync(importStatus);
            }
            catch (Exception ex)
            {
                // The cached entry under newId becomes the plain exception message instead of a
                // serialized status. Sites already created or updated by earlier rows stay as they
                // are.
                Log.OnError(ex);
                await CacheManager.ImportStatus.SetAsync(newId, ex.Message);
            }
        }
    }

}
