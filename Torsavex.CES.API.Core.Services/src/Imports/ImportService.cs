/*
 * Reads a user's import status records and serves the processed spreadsheet for download. It also
 * starts organization, location, service and point-of-care imports as long-running background
 * tasks, and each starter returns the new import id straight away. The private helpers are shared
 * by the importers: they open the workbook from the posted base64 data or from the Import folder,
 * and they read cells as typed, lookup or yes/no values. They also mark failed rows in red with
 * the message in column 25, and save the result as a copy whose name contains PROCESSED.
 */
using Torsavex.CES.API.Core.Data.Functions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models.Imports;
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
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Services;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Services.Notifications;
using Torsavex.CES.API.Core.Data.Interfaces.ImportStatus;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Domain.Extensions;

namespace Torsavex.CES.API.Core.Services.Imports
{
    public partial class ImportService : IImportService
    {
        /// <summary>
        /// Passed along with the hub context to the location import inside a ContextHubParameters
        /// object.
        /// </summary>
        private readonly IServiceProvider serviceProvider;
        private readonly IParameterService parameterService;
        /// <summary>
        /// Source of the import status records that the search, status and file methods read.
        /// </summary>
        private readonly IImportStatusRepository importStatusMainRepository;
        private readonly IHubContext<NotificationsHub> notificationsHubContext;

        public ImportService(IServiceProvider serviceProvider, IParameterService parameterService, IImportStatusRepository importStatusMainRepository, IHubContext<NotificationsHub> notificationsHubContext)
        {
            this.serviceProvider = serviceProvider;
            this.parameterService = parameterService;
            this.importStatusMainRepository = importStatusMainRepository;
            this.notificationsHubContext = notificationsHubContext;
        }

        /// <summary>
        /// Returns every status row that belongs to the user, oldest first, with the stored error
        /// text copied into _errors.
        /// </summary>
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
            // A non-empty cached entry for the id is returned as it is, and the repository is not
            // queried.
            string cache = await CacheManager.ImportStatus.GetAsync(Id);
            if (!string.IsNullOrEmpty(cache))
            {
                return new GenericApiResponse(cache);
            }

            // With no cache entry, the status row is loaded and mapped to the same result shape
            // that the search uses.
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

        /// <summary>
        /// Loads the processed workbook named in FilenameFinal and returns it base64-encoded as an
        /// .xlsx attachment.
        /// </summary>
        public async Task<GenericApiResponse> GetImportStatusFileAsync(string Id)
        {
            Core.Data.Entities.ImportStatus.ImportStatus? status = await importStatusMainRepository.Select().FirstOrDefaultAsync(a => a.PKImportStatusId == Id);
            if (status == null)
            {
                return new GenericApiResponse(ErrorCodes.ImportStatusNotFound);
            }

            string fileName = status.FilenameFinal;
            // A status row with no final file name is reported with the same not-found code as a
            // missing row.
            if (string.IsNullOrEmpty(fileName))
            {
                return new GenericApiResponse(ErrorCodes.ImportStatusNotFound);
            }

            // The file is read synchronously from the Import folder under the application base
            // directory, where Save writes upload-based results.
            byte[] file = System.IO.File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Import", fileName));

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

        /// <summary>
        /// Generates a GUID string as the import id, reads the project start date, and hands both
        /// to Import on a new task; the id goes back to the caller as Data.
        /// </summary>
        public async Task<GenericApiResponse> ImportOrganizationAsync(ImportModel model)
        {
            string newId = Guid.NewGuid().ToString();

            DateTime projectStartDate = await parameterService.ProjectStartDate();

            // LongRunning asks the scheduler for a dedicated thread instead of a thread-pool
            // worker.
            TaskFactory taskFactory = new TaskFactory(TaskCreationOptions.LongRunning, TaskContinuationOptions.None);

            await taskFactory.StartNew(() => Import(model, newId, projectStartDate));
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

            // Unlike the other starters, the location import also gets the service provider and
            // hub context, bundled in a ContextHubParameters object.
            await taskFactory.StartNew(() => ProcessLocationImportAsync(model, new ContextHubParameters { serviceProvider = serviceProvider, notificationsHubContext = notificationsHubContext }, newId, projectStartDate));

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

            await taskFactory.StartNew(() => Process(model, newId, projectStartDate));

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

            await taskFactory.StartNew(() => ImportAsync(model, newId, projectStartDate));

            return new GenericApiResponse(ErrorCodes.Success)
            {
                Data = newId
            };
        }

        #region Auxiliar methods
        /// <summary>
        /// With no base64 data in the model, the workbook is the first .xlsx in the Import folder
        /// whose name does not contain PROCESSED; otherwise the data is decoded into a memory
        /// stream.
        /// </summary>
        private static ExcelPackage CreatePackage(ImportModel model)
        {
            FileInfo originalFile = null;
            if (string.IsNullOrEmpty(model.Data))
            {
                originalFile = new FileInfo(Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Import"), "*.xlsx").Where(@file => !Path.GetFileName(@file).Contains("PROCESSED")).FirstOrDefault());
            }

            if (string.IsNullOrEmpty(model.Data))
            {
                return new ExcelPackage(originalFile);
            }
            return new ExcelPackage(new MemoryStream(Convert.FromBase64String(model.Data)));
        }

        /// <summary>
        /// Repeats the folder-file choice of CreatePackage so that the output goes beside the
        /// source file, and returns the generated file name.
        /// </summary>
        private async static Task<string> Save(ExcelPackage package, ImportModel model)
        {
            FileInfo originalFile = null;
            if (string.IsNullOrEmpty(model.Data))
            {
                originalFile = new FileInfo(Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Import"), "*.xlsx").Where(@file => !Path.GetFileName(@file).Contains("PROCESSED")).FirstOrDefault());
            }

            string newExcelFilename;
            if (originalFile != null)
            {
                // The output name is the source name plus _PROCESSED_ and a yyyyMMdd_hhmm
                // timestamp, where hh is a 12-hour clock hour. For example, lista.xlsx becomes
                // lista_PROCESSED_<yyyyMMdd_hhmm>.xlsx. The marker keeps CreatePackage from
                // picking this output again later.
                newExcelFilename = $"{Path.GetFileNameWithoutExtension(originalFile.Name)}_PROCESSED_{DateTime.Now:yyyyMMdd_hhmm}{originalFile.Extension}";
                var path = new FileInfo(Path.Combine(originalFile.DirectoryName, newExcelFilename));
                package.SaveAs(path);
            }
            else
            {
                // Uploaded data without a name is saved as ficheiro_PROCESSED_…xlsx, and the
                // model's Name is overwritten with that default.
                model.Name = string.IsNullOrEmpty(model.Name) ? "ficheiro" : model.Name;
                newExcelFilename = $"{Path.GetFileNameWithoutExtension(model.Name)}_PROCESSED_{DateTime.Now:yyyyMMdd_hhmm}.xlsx";
                var path = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Import", newExcelFilename));
                package.SaveAs(path);
            }

            return newExcelFilename;
        }

        /// <summary>
        /// Writes the message into column 25 of row i before colouring the row, so the message cell
        /// is inside the red range even when it widens the sheet; the message is also added as a
        /// line to the accumulated error text.
        /// </summary>
        private static void SetError(ExcelWorksheet ws, int i, StringBuilder errors, string v)
        {
            ws.Cells[i, 25].Value = v;
            SetRed(ws, i);
            errors.AppendLine(v);
        }

        /// <summary>
        /// Builds a key-to-label map from a lookup sheet, skipping its first row as a header.
        /// Column 1 text is the key and column 2 text is the value; a repeated key makes
        /// Dictionary.Add throw.
        /// </summary>
        private static Dictionary<string, string> CreateMetadata(ExcelWorksheet excelWorksheet)
        {
            var list = new Dictionary<string, string>();

            for (int rowNumber = excelWorksheet.Dimension.Start.Row + 1; rowNumber <= excelWorksheet.Dimension.End.Row; rowNumber++)
            {
                list.Add(excelWorksheet.Cells[rowNumber, 1].Text, excelWorksheet.Cells[rowNumber, 2].Text);
            }

            return list;
        }

        /// <summary>
        /// A null cell, or one whose text is empty, yields the default. Otherwise the raw value is
        /// converted to T, or to T's underlying type when T is nullable; for example, a numeric 3.0
        /// read as int? converts to 3.
        /// </summary>
        private static T GetValue<T>(ExcelRange cell, T defaultValue)
        {
            var cellValue = cell.Value;
            if (cellValue == null || string.IsNullOrEmpty(cellValue.ToString()))
            {
                return defaultValue;
            }
            return (T)Convert.ChangeType(cellValue, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
        }

        /// <summary>
        /// String variant that trims surrounding whitespace and defaults to null.
        /// </summary>
        private static string GetValue(ExcelRange cell, string defaultValue = null)
        {
            var cellValue = GetValue<string>(cell, defaultValue);
            if (!string.IsNullOrEmpty(cellValue))
            {
                cellValue = cellValue.Trim();
            }
            return cellValue;
        }

        /// <summary>
        /// Reverse lookup: it finds the first metadata entry whose label equals the cell's
        /// displayed text and converts that entry's key to T. For example, with the entry "2" →
        /// "Lisboa", a cell showing Lisboa read as int? gives 2. When no label matches, the default
        /// is returned.
        /// </summary>
        private static T GetValue<T>(Dictionary<string, string> list, ExcelRange cell, T defaultValue)
        {
            var record = list.FirstOrDefault(l => l.Value == cell.Text.ToString());
            if (!record.Equals(default(KeyValuePair<string, string>)))
            {
                Type objectType = typeof(T);
                // For a nullable T, an empty cell returns the default even when some entry has an
                // empty label.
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

        /// <summary>
        /// Compares the lower-cased cell text: "sim" gives true and "não" gives false, so SIM also
        /// counts as true. Empty text or any other word returns the default.
        /// </summary>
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

        /// <summary>
        /// Fills the row with solid red from column 1 to the sheet's last used column as measured
        /// at the time of the call.
        /// </summary>
        private static void SetRed(ExcelWorksheet ws, int rowNumber)
        {
            ExcelFill fill = ws.Cells[rowNumber, 1, rowNumber, ws.Dimension.End.Column].Style.Fill;
            fill.PatternType = ExcelFillStyle.Solid;
            fill.BackgroundColor.SetColor(Color.Red);
        }
        #endregion
    }
}
