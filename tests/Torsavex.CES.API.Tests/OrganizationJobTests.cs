using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using OfficeOpenXml;
using Xunit;

namespace Torsavex.CES.API.Tests;

/// <summary>Organizations, their import, the tree view, the reports and the integration search, through HTTP.</summary>
[Collection("Api")]
public class OrganizationJobTests(ApiFixture api)
{
    [Fact]
    public async Task AnOrganizationIsCreatedFilledInAndTakenToApproved()
    {
        var name = ApiFixture.Unique("Org");
        var id = await api.CreateOrganizationAsync(name);
        // A new organization starts at record state 2 in version 1.
        Assert.Equal(2, (await api.CallAsync(HttpMethod.Get, $"/organizations/organization/{id}/1")).GetProperty("recordStateTypeId").GetInt32());

        // What approval validates: NIPC, type, economic activity, division, group, address, the can-have flags.
        object Fill(int version, string address) => new
        {
            organizationId = id, organizationVersion = version, nipc = "500000000", organizationTypeId = 1, economicActivityId = 1,
            startDate = DateTime.Today, organizationActive = true, groupName = 1, canHaveServices = true, canHavePointsOfCare = true,
            divisionTypeId = 1, divisionId = 1, parentOrganization = new { id = 1, version = 1 }, address = new { address }, texts = ApiFixture.Texts(name),
            organizationRelated = new[] { new { organizationId = new { id = 1, version = 1 }, organizationRelatedTypeId = 1 } }
        };
        await api.CallAsync(HttpMethod.Put, "/organizations/organization", Fill(1, "Rua A"));
        foreach (var state in new[] { 3, 4, 5 }) // submitted, pending approval, approved
            await api.CallAsync(HttpMethod.Put, "/organizations/organization/changestate", new { organizationId = id, organizationVersion = 1, recordStateId = state });

        // The search matches by name and can return other organizations, so the id picks out this
        // one.
        var found = (await api.CallAsync(HttpMethod.Post, "/organizations/organization/search", new { name })).GetProperty("pageResult").GetProperty("$values");
        Assert.Equal(5, found.EnumerateArray().Single(o => o.GetProperty("organizationId").GetInt32() == id).GetProperty("recordStateTypeId").GetInt32());

        // The approval indexes it, naming the organization it is related to.
        using var index = new HttpClient();
        var hits = "";
        // Polls up to 50 times with a 100 ms pause after each attempt, about five seconds in all,
        // until the term query on the id returns a hit that has organizationRelateds.
        for (var i = 0; i < 50 && !hits.Contains("organizationRelateds"); i++, await Task.Delay(100))
            hits = await (await index.PostAsync("http://127.0.0.1:9200/organization/_search", JsonContent.Create(new { query = new { term = new { id } } }))).Content.ReadAsStringAsync();
        Assert.Equal("Açores", ApiFixture.Json(hits).GetProperty("hits").GetProperty("hits")[0].GetProperty("_source").GetProperty("organizationRelateds")[0].GetProperty("name").GetString());

        // Editing the approved version makes version 2, whose own address changes without the approved one's.
        Assert.Equal(2, (await api.CallAsync(HttpMethod.Put, "/organizations/organization", Fill(1, "Rua A"))).GetProperty("organizationVersion").GetInt32());
        await api.CallAsync(HttpMethod.Put, "/organizations/organization", Fill(2, "Rua B"));
        // Version 1 still has "Rua A" after version 2 was set to "Rua B".
        Assert.Equal("Rua A", (await api.CallAsync(HttpMethod.Get, $"/organizations/organization/{id}/1")).GetProperty("address").GetProperty("address").GetString());
    }

    [Fact]
    public async Task TheImportPublishesAPossibleDuplicateAndReadsTheSavedProjectStartDate()
    {
        // Saving the project start date as it is leaves its text in the cache that the import reads.
        var parameter = (await api.CallAsync(HttpMethod.Post, "/parameter/search", new { name = "ProjectStartDate" })).GetProperty("pageResult").GetProperty("$values")[0];
        // The parameter is read by id and written back unchanged.
        await api.CallAsync(HttpMethod.Put, "/parameter", await api.CallAsync(HttpMethod.Get, $"/parameter/{parameter.GetProperty("parameterId").GetInt32()}"));

        // Columns 5 and 6 of "Entidades" hold the name and the parent; "Alfa Norte 2" is a possible duplicate of "Alfa Norte".
        // An organization already in the database, named on two more rows, is refused on both.
        var prefix = ApiFixture.Unique("Import");
        var existing = ApiFixture.Unique("Existing");
        await api.CreateOrganizationAsync(existing);
        using var package = new ExcelPackage();
        var sheet = package.Workbook.Worksheets.Add("Entidades");
        sheet.Cells[1, 5].Value = "Entidade";
        // Sheet rows 2 to 6 come from these five rows, at i + 2, so the two existing rows land on
        // sheet rows 5 and 6.
        string[][] rows = [[$"{prefix} Sede", "Açores"], [$"{prefix} Alfa Norte", $"{prefix} Sede"], [$"{prefix} Alfa Norte 2", $"{prefix} Sede"], [existing, "Açores"], [existing, "Açores"]];
        for (var i = 0; i < rows.Length; i++) (sheet.Cells[i + 2, 5].Value, sheet.Cells[i + 2, 6].Value) = (rows[i][0], rows[i][1]);
        // Column 23 is the longitude and column 24 the version comments.
        (sheet.Cells[2, 23].Value, sheet.Cells[2, 24].Value) = ("-25.67", "Imported");
        // Lookup sheets with only an "Id" header, so the import finds each sheet but no data rows.
        foreach (var name in new[] { "Entidades.Grupos", "Entidades.Tipos", "ListaAtividades_Económicas", "Divisões.Tipos", "Divisões.Ilha", "Divisões.Concelho", "Divisões.Freguesia" })
            package.Workbook.Worksheets.Add(name).Cells[1, 1].Value = "Id";

        var status = await api.ImportAsync("organization", package);
        // No message in the status mentions the prefix, so none of the three prefixed rows was
        // refused or flagged.
        Assert.DoesNotContain(prefix, status.GetRawText());
        foreach (var row in new[] { 5, 6 })
            Assert.Contains(status.GetProperty("errors").GetProperty("$values").EnumerateArray(), e => e.GetString().Contains($"{existing} com a entidade tutelar Açores igual na linha {row}"));
        var found = (await api.CallAsync(HttpMethod.Post, "/organizations/organization/search", new { name = prefix })).GetProperty("pageResult").GetProperty("$values");
        // Exactly the three prefixed rows come back, each in state 5. The set comparison ignores
        // order but catches a missing row or an extra one.
        Assert.Equal(rows[..3].Select(r => (r[0], 5)).ToHashSet(), found.EnumerateArray().Select(o => (o.GetProperty("name").GetString(), o.GetProperty("recordStateTypeId").GetInt32())).ToHashSet());
        var seat = found.EnumerateArray().Single(o => o.GetProperty("name").GetString() == rows[0][0]);
        var imported = await api.CallAsync(HttpMethod.Get, $"/organizations/organization/{seat.GetProperty("organizationId")}/{seat.GetProperty("organizationVersion")}");
        Assert.Equal("-25.67", imported.GetProperty("address").GetProperty("longitude").GetString());
        // Column 24 goes into the Portuguese text's version comments, separate from the longitude
        // in column 23.
        Assert.Equal("Imported", imported.GetProperty("texts").GetProperty("$values").EnumerateArray().Single(t => t.GetProperty("language").GetString() == "pt").GetProperty("versionComments").GetString());
    }

    [Fact]
    public async Task TheReindexNeedsASignedInCaller()
    {
        // Without credentials the reindex answers 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await api.Client.GetAsync("/es/import")).StatusCode);
        var import = new HttpRequestMessage(HttpMethod.Get, "/es/import");
        import.Headers.Authorization = new AuthenticationHeaderValue("Bearer", await api.SignInAsync());
        Assert.Equal(HttpStatusCode.OK, (await api.Client.SendAsync(import)).StatusCode);
    }

    [Fact]
    public async Task TheTreeOfAcoresShowsANewChild()
    {
        var name = ApiFixture.Unique("Tree");
        await api.CreateOrganizationAsync(name);
        // Asks for one level below Açores version 1 with onlyPublish false, and the new child,
        // which is still a draft, must appear among the children.
        var tree = await api.CallAsync(HttpMethod.Post, "/treeview/get", new { id = 1, version = 1, levelDeep = 1, onlyPublish = false });
        Assert.Contains(tree.GetProperty("children").GetProperty("$values").EnumerateArray(), c => c.GetProperty("name").GetString() == name);
    }

    [Fact]
    public async Task TheOrganizationCountReportCountsSubOrganizationsAndExportsAPdf()
    {
        var parent = new { id = await api.CreateOrganizationAsync(ApiFixture.Unique("Report")), version = 1 };
        // Passing the parent id creates this organization under the report parent instead of
        // Açores.
        await api.CreateOrganizationAsync(ApiFixture.Unique("Report child"), parent.id);
        // Without export the report returns a plain number: one sub-organization.
        Assert.Equal(1, (await api.CallAsync(HttpMethod.Post, "/report/organization", new { organization = parent })).GetInt32());

        var export = await api.CallAsync(HttpMethod.Post, "/report/organization", new { organization = parent, export = true });
        // With export the data comes as base64. Its decoded bytes must start with "%PDF", the PDF
        // file signature.
        Assert.StartsWith("%PDF", Encoding.ASCII.GetString(export.GetProperty("data").GetBytesFromBase64()));
    }

    [Fact]
    public async Task TheIntegrationSearchFindsTheApprovedAcores()
    {
        // The request sends id 1, a page size of 10 and the Portuguese language.
        var page = await api.CallAsync(HttpMethod.Post, "/integration/organizations", new { id = 1, pageSize = 10, lang = "pt" });
        Assert.Equal("Açores", page.GetProperty("pageResult").GetProperty("$values")[0].GetProperty("name").GetString());
    }
}
