/*
 * Imports institutions from a downloaded Excel workbook as organization records and tracks the run
 * in an import status record. The workbook is fetched by RandomId, a status record is saved as
 * Running, and the sheet and requested column numbers are checked before any row is read. Each row
 * in the range yields one Organization tied to a location found by its region, while row failures
 * are written to a shared log and the row is skipped. The collected organizations are saved in one
 * call, then the status is saved again as Success or Error with the log text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Entities.Groups;
using Torsavex.CES.API.Core.Data.Entities.ImportStatus;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Professionals;
using Torsavex.CES.API.Core.Data.Entities.Projects;
using Torsavex.CES.API.Core.Data.Entities.Users;
using Torsavex.CES.API.Core.Data.Interfaces.Locations;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.UnitOfWork;
using Torsavex.CES.API.Core.Domain.Models.Ftps;
using Torsavex.CES.API.Core.Domain.Models.Imports;
using Torsavex.CES.API.Core.Domain.Models.Locations;
using Torsavex.CES.API.Core.Services.Interfaces.Locations;
using Microsoft.EntityFrameworkCore.Internal;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using OfficeOpenXml;
using Group = Torsavex.CES.API.Core.Data.Entities.Groups.Group;
using Task = System.Threading.Tasks.Task;

namespace Torsavex.CES.API.Core.Services.Imports;

public partial class ImportService : Interfaces.Imports.IImportService
{
    public async Task ImportInstitutionXlsx(ImportModel model)
    {
        // The repositories and services are resolved from a new DI scope, so their lifetimes end
        // with this import rather than with the caller's scope.
        using (var scope = _serviceProvider.CreateScope())
        {
            var _locationService = scope.ServiceProvider.GetRequiredService<ILocationService>();
            var _locationRepository = scope.ServiceProvider.GetRequiredService<ILocationRepository>();
            var _organizationRepository = scope.ServiceProvider.GetRequiredService<IOrganizationRepository>();
            var _importStatusRepository = scope.ServiceProvider.GetRequiredService<Torsavex.CES.API.Core.Data.Interfaces.ImportStatus.IImportStatusRepository>();

            // This is string concatenation when RandomId is a string. For example, "abc" + 2023
            // gives "abc2023", which every row uses as TorsavexId.
            var newId = model.RandomId + model.Year;

            var downloadFolder = _configuration.RootFolder + "/" + _configuration.FolderApp;
            // The download runs before the try block. An exception from it propagates to the
            // caller, and an empty or whitespace path ends the import with only a console message
            // and no status record.
            var interopFile = await _ftpService.DownloadFile(model.RandomId, downloadFolder);

            if (string.IsNullOrWhiteSpace(interopFile))
            {
                Console.WriteLine("Unable to download file: " + model.RandomId);
                return;
            }

            // Only the keys of loadData are used, as the set of codes already seen in this run.
            // The values stay null.
            var loadData = new Dictionary<string, string>();
            var organizations = new List<object>();
            var log = new StringBuilder();
            ImportStatus importStatus = null;

            try
            {
                importStatus = new ImportStatus()
                {
                    CreationDate = DateTime.UtcNow,
                    ImportType = model.ImportType,
                    ImportMetadata = JsonConvert.SerializeObject(model),
                    Status = StatusEnum.Running
                };

                // The returned ID is stamped on every organization as ImportId. The same
                // importStatus object is saved again later to record the final state.
                var importStatusId = await _importStatusRepository.Save(importStatus);

                // Load File
                var package = new ExcelPackage(new FileInfo(interopFile));
                // The same string names both the worksheet and, in the row loop, the header key of
                // the code column, so the sheet must also contain a column keyed by its own name.
                var currentSheet = package.Workbook.Worksheets[model.CurrencyColumnAsString];

                if(currentSheet == null)
                {
                    log.AppendLine($"Sheet (String) Column '{model.CurrencyColumnAsString}' doesn't exist");
                    importStatus.Status = StatusEnum.Error;
                    importStatus.Log = log.ToString();
                    await _importStatusRepository.Save(importStatus);
                    return;
                }

                int workSheetColumnCount = currentSheet.Dimension.End.Column;
                var columnsNotExist = new List<int>();

                var columns = ExcelHelper.GetColumnsDictionary(currentSheet);

                // Every requested column number missing from the columns map is collected first,
                // so a single log line can report all of them together.
                if(model.CurrencyColumnAsNumber != null)
                {
                    for (int i = 0; i < model.CurrencyColumnAsNumber.Length; i++)
                    {
                        if (!columns.ContainsKey(model.CurrencyColumnAsNumber[i]))
                        {
                            columnsNotExist.Add(model.CurrencyColumnAsNumber[i]);
                        }
                    }
                }

                if(columnsNotExist.Any())
                {
                    log.AppendLine($"Sheet (Number) '{string.Join(", ", columnsNotExist)}' Columns doesn't exist");
                    importStatus.Status = StatusEnum.Error;
                    importStatus.Log = log.ToString();
                    await _importStatusRepository.Save(importStatus);
                    return;
                }

                // RowEnd is exclusive. For example, RowStart 2 and RowEnd 5 read rows 2, 3 and 4.
                for (int i = model.RowStart; i < model.RowEnd; i++)
                {
                    // Any exception inside a row is caught here, logged with its stack trace, and
                    // the loop moves on to the next row. This includes a header name missing from
                    // columns, or a null region.
                    try
                    {
                        // A null CountryId makes every row fail the same way, so the loop still
                        // finishes but collects no organizations.
                        var country = model.CountryId ?? throw new ArgumentNullException("Country ID");

                        var codigo = currentSheet.Cells[i, columns[model.CurrencyColumnAsString]].Value;

                        // Spaces are stripped before the duplicate check, so "12 34" and "1234"
                        // count as the same code.
                        var codigoInput = codigo != null
                            ? codigo.ToString().Replace(" ", "")
                            : throw new ArgumentNullException("Codigo");

                        // A duplicate is logged twice: once by this line and again through the
                        // exception message in the row catch.
                        if (loadData.ContainsKey(codigoInput))
                        {
                            log.AppendLine($"Row[{i}] - Código {codigoInput} Duplicado");
                            throw new Exception(String.Format("Row[{0}] - Duplicated code {1}", i, codigoInput));
                        }

                        // The code is recorded before the name and location checks. A row rejected
                        // later therefore still makes a repeat of its code count as a duplicate.
                        loadData.Add(codigoInput, null);

                        var designacao = currentSheet.Cells[i, columns["Entidade"]].Value;
                        var region = currentSheet.Cells[i, columns["Concelho"]].Value;
                        string description = currentSheet.Cells[i, columns["estab_desc"]].Value?.ToString();
                        var establishmentType = currentSheet.Cells[i, columns["Estabelecimento"]].Value;

                        if (designacao == null)
                        {
                            log.AppendLine($"Row[{i}] - No Name/Designacao");
                            throw new Exception(String.Format("Row[{0}] - No Name/Designacao", i));
                        }

                        // The lookup uses the normalized "Concelho" value with parent ID 1, so the
                        // location is matched by the region column, not by the institution's name.
                        var locationOut =
                            await _locationRepository.GetByDesignationAndParentID(
                                region.ToString().NormalizeName(), 1);

                        // An unknown location skips the row with one log line and no exception.
                        if(locationOut == null)
                        {
                            log.AppendLine($"Row[{i}] - Location {region} não encontrada");
                            continue;
                        }

                        var organization = new Organization()
                        {
                            Name = designacao.ToString(),
                            Designation = designacao.ToString(),
                            LocalityId = locationOut.ID,
                            Email = "contact@sample-org.example",
                            Phone = "200000000",
                            LocationTypeId = 1,
                            Status = "Active",
                            Url = $"www.{designacao}.pt",
                            TorsavexId = newId,
                            IgnoreImport = false,
                            ExportOrganization = true,
                            CountryId = (int)country,
                            IsValidated = false,
                            ImportId = importStatusId,
                            Description = description,
                            UrlPicture = "/img/static/instituicoes/Generico.png",
                            IdFatherOrganization = 1
                        };

                        organizations.Add(organization);

                    }
                    catch(Exception ex)
                    {
                        log.AppendLine("Exception while processing a row");
                        log.AppendLine(ex.Message);
                        log.AppendLine(ex.StackTrace);
                    }

                }

                // The organizations built from the rows are saved together.
                await _organizationRepository.Save(organizations);

                // Success is set whenever the loop and the bulk save complete, however many rows
                // were skipped. Skipped rows show up only in the log.
                importStatus.Status = StatusEnum.Success;
                importStatus.Log = log.ToString();
                await _importStatusRepository.Save(importStatus);
            }
            catch(Exception ex)
            {
                // Errors caught here are appended to the log, and a status record that exists is
                // marked as Error.
                log.AppendLine("Exception while opening a file");
                log.AppendLine(ex.Message);
                log.AppendLine(ex.StackTrace);
                // importStatus is still null only when the failure happened while building it, for
                // example during serialization of the model. In that case the log is not stored
                // anywhere.
                if (importStatus != null)
                {
                    importStatus.Status = StatusEnum.Error;
                    importStatus.Log = log.ToString();
                    await _importStatusRepository.Save(importStatus);
                }
            }

        }

    }

}
