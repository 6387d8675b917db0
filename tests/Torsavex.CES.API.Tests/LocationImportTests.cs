/*
 * Runs the location import end to end on a scratch MySQL database created from the EF model and on
 * a local Redis, with a workbook whose only data row lacks a location name. The result is not
 * awaited directly: the test polls SearchImportStatusAsync until the matching status reaches 100.
 * It then checks the single counted row, the error naming row 2 and the processed file name. The
 * database is dropped in finally, whether or not the assertions pass.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using OfficeOpenXml;
using Torsavex.CES.API.Core.Data;
using Torsavex.CES.API.Core.Data.Entities.Parameters;
using Torsavex.CES.API.Core.Data.Functions;
using Torsavex.CES.API.Core.Data.Interfaces.ImportStatus;
using Torsavex.CES.API.Core.Data.Interfaces.Locations;
using Torsavex.CES.API.Core.Data.Repositories.Parameters;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Imports;
using Torsavex.CES.API.Core.Domain.Services;
using Torsavex.CES.API.Core.Services.Imports;
using Torsavex.CES.API.Core.Services.Interfaces.Locations;
using Torsavex.CES.API.Core.Services.Locations;
using Torsavex.CES.API.Core.Services.Parameters;
using Torsavex.Redis;
using Xunit;

namespace Torsavex.CES.API.Tests;

public class LocationImportTests
{
    [Fact]
    public async Task RowWithoutLocationNameIsReportedInTheImportStatus()
    {
        // A scratch database built from the EF model, dropped at the end.
        var cs = "Server=127.0.0.1;Port=3306;Database=ces_test_svc4;Uid=ces;Pwd=ces;";
        var options = new DbContextOptionsBuilder<Context>().UseMySql(cs, ServerVersion.AutoDetect(cs)).Options;
        // The instance is discarded; only the static connection it sets matters, because every
        // RedisCache reads that connection.
        new RedisProvider("127.0.0.1:6379");
        await using var context = new Context(options);
        // Dropping before creating clears anything that an earlier failed run left behind.
        await context.Database.EnsureDeletedAsync();
        await context.Database.EnsureCreatedAsync();
        try
        {
            // Seeds the ProjectStartDate parameter into the scratch database that the
            // ParameterService below reads through this context.
            context.Add(new Parameter { Name = "ProjectStartDate", Value = "2020-01-01" });
            await context.SaveChangesAsync();

            // The import opens its own scope for the location service and the repositories.
            var services = new ServiceCollection();
            // Each scope gets its own Context on the same options, so the import's scope does not
            // share the test's context.
            services.AddScoped(_ => new Context(options));
            services.AddRepositories(ServiceLifetime.Scoped, "CES.API.Core.Data");
            // LocationService is built by hand from two registered repositories, and its last two
            // dependencies are passed as null.
            services.AddScoped<ILocationService>(sp => new LocationService(sp.GetRequiredService<ILocationRepository>(), sp.GetRequiredService<IFnSequenceRepository>(), null, null));
            var provider = services.BuildServiceProvider();

            // The "Sites" sheet: row 2 names the organization (column 1) but not the location (column 2).
            using var package = new ExcelPackage();
            var sites = package.Workbook.Worksheets.Add("Sites");
            sites.Cells[1, 1].Value = "Entidade Tutelar";
            sites.Cells[1, 2].Value = "Patrimonio";
            sites.Cells[2, 1].Value = "Direção Regional Exemplo";
            // The three Divisões sheets get only an Id header, so they carry no data rows.
            foreach (var name in new[] { "Divisões.Ilha", "Divisões.Concelho", "Divisões.Freguesia" })
                package.Workbook.Worksheets.Add(name).Cells[1, 1].Value = "Id";
            Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "Import"));

            // Statuses are looked up by this Id, and the Guid makes the username unique for each
            // run.
            var user = new UserIdentity { Id = 4242, Username = "import-test-" + Guid.NewGuid(), Language = "pt" };
            var importService = new ImportService(provider, new ParameterService(new ParameterRepository(context)), provider.GetRequiredService<IImportStatusRepository>(), null);
            // started.Data holds the id of the new import status, which is matched in the loop
            // below.
            var started = await importService.ImportLocationAsync(new ImportModel { Name = "sites.xlsx", Data = Convert.ToBase64String(package.GetAsByteArray()), UserIdentity = user });

            ImportStatusResultModel status = null;
            // Up to 100 polls, 200 ms apart, gives about 20 seconds in all. The loop stops early
            // once the matching status reports 100.
            for (var i = 0; i < 100 && status?.Status != 100; i++)
            {
                await Task.Delay(200);
                // Data is cast with as, so a missing or differently typed result leaves found null
                // and the next poll tries again.
                var found = (await importService.SearchImportStatusAsync(user.Id)).Data as List<ImportStatusResultModel>;
                status = found?.SingleOrDefault(s => s.Id == (string)started.Data);
            }

            Assert.NotNull(status);
            Assert.Equal(100, status.Status);
            // TotalObjects is 1 because only row 2 is counted, not the header row.
            Assert.Equal(1, status.TotalObjects);
            Assert.Equal(new[] { "Necessário preencher nome do patrimonio na linha 2" }, status.Errors);
            Assert.StartsWith("sites_PROCESSED_", status.FilenameFinal);
        }
        finally
        {
            await context.Database.EnsureDeletedAsync();
        }
    }
}
