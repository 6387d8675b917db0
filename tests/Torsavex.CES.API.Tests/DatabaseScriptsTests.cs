/*
 * Builds a fresh ces_schema_test database from the SQL files under MySql_Scripts and seeds a tree
 * of four organizations. It then checks two things: that SpHierarchicalRepository.GetTreeViewAsync
 * returns the subtree under a given organization, and that every table and column the EF model
 * maps exists in the scripted schema. The database is dropped and recreated first, so each run
 * starts empty.
 */
using Microsoft.EntityFrameworkCore;
using MySql.Data.MySqlClient;
using Torsavex.CES.API.Core.Data;
using Torsavex.CES.API.Core.Data.Procedures;
using Xunit;

namespace Torsavex.CES.API.Tests;

public class DatabaseScriptsTests
{
    [Fact]
    public async Task ScriptsBuildAnEmptyDatabaseWhoseTreeViewGivesTheSubtree()
    {
        // Copies the connection settings but points them at the scratch database, so
        // ces.api.database is left untouched.
        var cs = new MySqlConnectionStringBuilder(Environment.GetEnvironmentVariable("CES_CONNECTION")
                 ?? "Server=127.0.0.1;Port=3306;Database=ces.api.database;Uid=ces;Pwd=ces;") { Database = "ces_schema_test" };

        // The drop and create run on a connection with no database selected, because the target
        // may not exist yet.
        using (var server = new MySqlConnection(new MySqlConnectionStringBuilder(cs.ToString()) { Database = "" }.ToString()))
        {
            server.Open();
            new MySqlCommand("DROP DATABASE IF EXISTS ces_schema_test; CREATE DATABASE ces_schema_test;", server).ExecuteNonQuery();
        }

        // The scripts run in their numbered order, in one transaction, as DatabaseConfiguration runs them.
        using var connection = new MySqlConnection(cs.ToString());
        connection.Open();
        using (var transaction = connection.BeginTransaction())
        {
            // Order() sorts the paths as strings, so the numbered file names must sort in running
            // order. Delimiter $$ lets a script hold procedure bodies with inner semicolons.
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "MySql_Scripts"), "*.sql").Order())
                new MySqlScript(connection, File.ReadAllText(file)) { Delimiter = "$$" }.Execute();
            transaction.Commit();
        }

        // 1 - 2 - 3, and 4 under 1 beside 2.
        new MySqlCommand(@"INSERT INTO record_state_types (PK_Record_State_Type_Id, Name, Created, FK_Created_By, Active, Deleted) VALUES (5, 'Approved', NOW(), 1, 1, 0);
            INSERT INTO organizations (PK_Organization_Id, PK_Organization_Version, Organization_Active, Fk_Organization_Parent_Id, Fk_Organization_Parent_Version,
                Created, FK_Created_By, Active, Deleted, FK_Record_State_Type_Id, In_History)
            VALUES (1, 1, 1, NULL, NULL, NOW(), 1, 1, 0, 5, 0), (2, 1, 1, 1, 1, NOW(), 1, 1, 0, 5, 0),
                   (3, 1, 1, 2, 1, NOW(), 1, 1, 0, 5, 0), (4, 1, 1, 1, 1, NOW(), 1, 1, 0, 5, 0);", connection).ExecuteNonQuery();

        using var context = new Context(new DbContextOptionsBuilder<Context>().UseMySql(cs.ToString(), ServerVersion.AutoDetect(cs.ToString())).Options);
        // Asks for the tree of organization 2 version 1. Since 2 sits under 1 and 3 sits under 2,
        // the result is 2 and 3, while 1 (above it) and 4 (another branch) are left out.
        var tree = await new SpHierarchicalRepository(context).GetTreeViewAsync(2, 1);

        // Each row is written as id.version<parentId.parentVersion, and the order the procedure
        // returns is part of what is checked.
        Assert.Equal(new[] { "2.1<1.1", "3.1<2.1" }, tree.Select(o => $"{o.PkOrganizationId}.{o.PkOrganizationVersion}<{o.FkOrganizationParentId}.{o.FkOrganizationParentVersion}"));

        // Every table and column of the EF model stands in the scripts' schema.
        var columns = new HashSet<string>();
        using (var reader = new MySqlCommand("SELECT LOWER(CONCAT(table_name, '.', column_name)) FROM information_schema.columns WHERE table_schema = 'ces_schema_test'", connection).ExecuteReader())
            while (reader.Read())
                columns.Add(reader.GetString(0));
        // Entities mapped to no table are skipped. Both sides are lower-cased, so a difference in
        // case between EF names and information_schema names does not count as missing.
        var missing = context.Model.GetEntityTypes().Where(e => e.GetTableName() != null)
            .SelectMany(e => e.GetProperties().Select(p => $"{e.GetTableName()}.{p.GetColumnName()}".ToLowerInvariant()))
            .Where(c => !columns.Contains(c)).ToList();
        Assert.Empty(missing);
    }
}
