/*
 * Checks that the EF model of Context builds and that the script EF generates from it creates the
 * Organizations and Documents tables, using the server in CES_CONNECTION or a local default.
 */
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data;
using Xunit;

namespace Torsavex.CES.API.Tests;

public class DataModelTests
{
    [Fact]
    public void ModelBuildsAndScriptsItsTables()
    {
        var cs = Environment.GetEnvironmentVariable("CES_CONNECTION")
                 ?? "Server=127.0.0.1;Port=3306;Database=ces.api.database;Uid=ces;Pwd=ces;";
        var options = new DbContextOptionsBuilder<Context>().UseMySql(cs, ServerVersion.AutoDetect(cs)).Options;
        using var context = new Context(options);

        // GenerateCreateScript only renders SQL from the model, but ServerVersion.AutoDetect above
        // still needs the server to be reachable.
        var script = context.Database.GenerateCreateScript();

        Assert.NotEmpty(context.Model.GetEntityTypes());
        Assert.Contains("CREATE TABLE `Organizations`", script);
        Assert.Contains("CREATE TABLE `Documents`", script);
    }
}
