/*
 * Drives the catalogue endpoints (points of care, services, documents and locations) over HTTP
 * through the shared ApiFixture, using Açores (organization 1, version 1) as the default owner.
 * Records are created through CreateAsync and then filled in with PUT. They are moved through
 * record states with the changestate endpoints and read back with GET or search. Where the HTTP
 * API has no route to set up a case, Execute writes straight to the MySQL database behind it. Each
 * test makes its names unique, so the tests do not depend on one another's rows.
 */
using MySql.Data.MySqlClient;
using OfficeOpenXml;
using Torsavex.CES.API.Core.Data.Misc;
using Xunit;

namespace Torsavex.CES.API.Tests;

/// <summary>Points of care, services, documents and locations under "Açores", through HTTP.</summary>
[Collection("Api")]
public class CatalogueJobTests(ApiFixture api)
{
    /// <summary>
    /// Owner reference sent as `organization` in create and update bodies; the id and version pair
    /// is how the API identifies an organization version.
    /// </summary>
    private static readonly object Acores = new { id = 1, version = 1 };

    /// <summary>
    /// Point of care, document and location differ only in route and in the JSON names of their
    /// ids: the create response uses createdId (for example pkPointOfCareId) while the GET response
    /// uses id (for example pointOfCareId).
    /// </summary>
    [Theory]
    [InlineData("poc", "pkPointOfCareId", "pointOfCareId")]
    [InlineData("document", "id", "documentId")]
    [InlineData("location", "id", "locationId")]
    public async Task OneIsCreatedUnderAnOrganizationAndFound(string path, string createdId, string id)
    {
        var name = ApiFixture.Unique(path);
        var created = await CreateAsync(path, createdId, ApiFixture.Texts(name));
        var found = await api.CallAsync(HttpMethod.Get, $"/{path}/{created}/1");
        // The id returned on creation must read back from version 1, which shows a new record
        // starts at version 1.
        Assert.Equal(created, found.GetProperty(id).GetInt32());
        Assert.Equal(1, found.GetProperty("organization").GetProperty("id").GetInt32());
        // The unique name is searched for in the raw JSON, so the test does not depend on where
        // the text sits in each entity's shape.
        Assert.Contains(name, found.GetRawText());
    }

    [Fact]
    public async Task AServiceIsCreatedFilledInAndSubmitted()
    {
        var texts = ApiFixture.Texts(ApiFixture.Unique("Service"));
        var id = await CreateAsync("service", "serviceId", texts);
        // A freshly created service reads back with record state 2; the later steps move it on
        // from there.
        Assert.Equal(2, (await api.CallAsync(HttpMethod.Get, $"/service/{id}/1")).GetProperty("recordStateTypeId").GetInt32());

        // Submitting validates the service type. The service links a legislation of the settings.
        var online = new { isVirtual = true, url = "https://svc.example/a" };
        // The legislation is created with the service's own texts, so one unique name labels both.
        var legislation = (await api.CallAsync(HttpMethod.Post, "/settings/legislation", new { code = ApiFixture.Unique("L"), texts })).GetInt32();
        await api.CallAsync(HttpMethod.Put, "/service", new { serviceId = id, serviceVersion = 1, serviceTypeId = 1, organization = Acores, startDate = DateTime.Today, serviceActive = true, texts, @virtual = online, legislations = new[] { new { legislationId = legislation, texts } } });
        // Collections come back as an object whose "$values" property holds the array, hence the
        // extra step before indexing.
        Assert.Equal(legislation, (await api.CallAsync(HttpMethod.Get, $"/service/{id}/1")).GetProperty("legislations").GetProperty("$values")[0].GetProperty("legislationId").GetInt32());

        // A clone carries its online address.
        var clone = (await api.CallAsync(HttpMethod.Post, "/service/clone", new { serviceId = id, serviceVersion = 1 })).GetProperty("id").GetInt32();
        // The clone is read at version 1 under its own id, and its virtual URL must match the one
        // set on the source.
        Assert.Equal(online.url, (await api.CallAsync(HttpMethod.Get, $"/service/{clone}/1")).GetProperty("virtual").GetProperty("url").GetString());

        // The move to state 3 only succeeds once the type, legislation and online address above
        // are in place.
        await api.CallAsync(HttpMethod.Put, "/service/changestate", new { serviceId = id, serviceVersion = 1, recordStateId = 3 });
        Assert.Equal(3, (await api.CallAsync(HttpMethod.Get, $"/service/{id}/1")).GetProperty("recordStateTypeId").GetInt32());
    }

    [Fact]
    public async Task AServiceWhoseOrganizationAwaitsApprovalHasATreeBranch()
    {
        // The organization is created through the API first, and the service is created under it
        // while it is still in its initial state.
        var organization = await api.CreateOrganizationAsync(ApiFixture.Unique("Pending"));
        var service = await CreateAsync("service", "serviceId", organization: new { id = organization, version = 1 });
        // The organization is put into state 4 only after the service exists; the test asks only
        // what the service's branch shows once its organization has reached that state.
        Execute($"UPDATE organizations SET FK_Record_State_Type_Id = 4 WHERE PK_Organization_Id = {organization}");
        // The organization awaiting approval is left out, so the branch shows Açores alone.
        Assert.Equal(1, (await api.CallAsync(HttpMethod.Get, $"/service/treebranch/{service}/1")).GetProperty("id").GetInt32());
    }

    /// <summary>
    /// Posts a minimal create body (texts, owner, today's start date) and reads the new id from the
    /// property named createdId, since each endpoint names it differently. When no texts are given,
    /// fresh ones are built from a unique name derived from the path. When no owner is given,
    /// Açores is used.
    /// </summary>
    private async Task<int> CreateAsync(string path, string createdId, object[] texts = null, object organization = null) =>
        (await api.CallAsync(HttpMethod.Post, $"/{path}", new { texts = texts ?? ApiFixture.Texts(ApiFixture.Unique(path)), organization = organization ?? Acores, startDate = DateTime.Today })).GetProperty(createdId).GetInt32();

    /// <summary>
    /// Runs one statement on a connection that is opened and disposed per call, for setup the HTTP
    /// API has no route for. The SQL text is passed as is.
    /// </summary>
    private static void Execute(string sql)
    {
        using var db = new MySqlConnection(DataSettings.ConnectionString);
        db.Open();
        new MySqlCommand(sql, db).ExecuteNonQuery();
    }

    [Fact]
    public async Task AnotherOrganizationsAdministratorNeitherCancelsNorDeletesTheseDrafts()
    {
        // This organization is separate from Açores, which owns all the records below.
        var own = await api.CreateOrganizationAsync(ApiFixture.Unique("Own"));
        // user04, a gov sign-in user seeded with no profile, becomes Administrator of that organization alone.
        Execute($"INSERT INTO users_profiles (FK_User_Id, FK_Profile_Id, Organization_Id, Created, FK_Created_By) SELECT PK_User_Id, 1, {own}, NOW(), 1 FROM users WHERE Username = 'user04@mail.example'");
        // The sign-in returns the credential that SendAsync uses instead of the default caller's,
        // so every call in the loop is made as user04.
        var other = await api.SignInAsync("user04@mail.example");

        // All four drafts are created by the default caller under Açores, outside user04's
        // organization.
        var (poc, document, service, location) = (await CreateAsync("poc", "pkPointOfCareId"), await CreateAsync("document", "id"), await CreateAsync("service", "serviceId"), await CreateAsync("location", "id"));
        // A second new organization, also under Açores, is the target of the organization delete.
        var organization = await api.CreateOrganizationAsync(ApiFixture.Unique("Theirs"));
        (HttpMethod, string, object)[] calls =
        [
            (HttpMethod.Put, "/poc/changestate", new { pointOfCareId = poc, pointOfCareVersion = 1, recordStateId = 7 }),
            (HttpMethod.Put, "/document/changestate", new { documentId = document, documentVersion = 1, recordStateId = 7 }),
            (HttpMethod.Put, "/service/changestate", new { serviceId = service, serviceVersion = 1, recordStateId = 7 }),
            (HttpMethod.Delete, $"/poc/{poc}/1", null), (HttpMethod.Delete, $"/document/{document}/1", null), (HttpMethod.Delete, $"/service/{service}/1", null),
            (HttpMethod.Delete, $"/location/{location}/1", null), (HttpMethod.Delete, $"/organizations/organization/{organization}/1", null)
        ];
        // SendAsync is used instead of CallAsync so a refused call can be inspected. Each of the
        // eight calls must return a body whose description is AccessDenied.
        foreach (var (method, path, body) in calls)
            Assert.Equal("AccessDenied", ApiFixture.Json((await api.SendAsync(method, path, body, other)).Text).GetProperty("description").GetString());

        // The administrator of Açores cancels the same point of care.
        await api.CallAsync(HttpMethod.Put, "/poc/changestate", new { pointOfCareId = poc, pointOfCareVersion = 1, recordStateId = 7 });
    }

    [Fact]
    public async Task ARefusedDocumentsNewDraftKeepsItsParentAndChildLinks()
    {
        // The texts are kept so the later PUT can send the same name back.
        var texts = ApiFixture.Texts(ApiFixture.Unique("Document"));
        var (document, parent, child) = (await CreateAsync("document", "id", texts), await CreateAsync("document", "id"), await CreateAsync("document", "id"));
        // Two links are written straight to the link table, both with state 5 on each side: the
        // document under parent, and child under the document.
        Execute("INSERT INTO Documents_Documents (FK_Document_Id, FK_Document_Version, FK_Document_Parent_Id, FK_Document_Parent_Version, FK_Record_State_Type_Id, FK_Parent_Record_State_Type_Id, Created_Date) " +
            $"VALUES ({document}, 1, {parent}, 1, 5, 5, NOW()), ({child}, 1, {document}, 1, 5, 5, NOW())");
        // The PUT fills in the type and active flag so the state changes that follow can go
        // through.
        await api.CallAsync(HttpMethod.Put, "/document", new { documentId = document, documentVersion = 1, documentTypeId = 1, organization = Acores, startDate = DateTime.Today, documentActive = true, texts });
        foreach (var state in new[] { 1, 4 }) // data sheet, pending approval
            await api.CallAsync(HttpMethod.Put, "/document/changestate", new { documentId = document, documentVersion = 1, recordStateId = state });
        // State 6 is sent together with a refusal record: a type and a description.
        await api.CallAsync(HttpMethod.Put, "/document/changestate", new { documentId = document, documentVersion = 1, recordStateId = 6, refusal = new { refusalTypeId = 1, description = "Refused" } });
        // Asking for state 2 on the refused version 1 answers with version 2, the new draft.
        Assert.Equal(2, (await api.CallAsync(HttpMethod.Put, "/document/changestate", new { documentId = document, documentVersion = 1, recordStateId = 2 })).GetProperty("version").GetInt32());

        using var db = new MySqlConnection(DataSettings.ConnectionString);
        db.Open();
        // The query matches every link where the document is either the child or the parent, and
        // formats each one as "id/version of parentId/parentVersion".
        using var reader = new MySqlCommand($"SELECT CONCAT(FK_Document_Id, '/', FK_Document_Version, ' of ', FK_Document_Parent_Id, '/', FK_Document_Parent_Version) FROM Documents_Documents WHERE {document} IN (FK_Document_Id, FK_Document_Parent_Id)", db).ExecuteReader();
        var links = new HashSet<string>();
        while (reader.Read()) links.Add(reader.GetString(0));
        // Version 1's two links must stay, and version 2 must gain copies of both. For document
        // 10, parent 11 and child 12 this gives 10/1 of 11/1, 10/2 of 11/1, 12/1 of 10/1 and 12/1
        // of 10/2.
        Assert.Equal([$"{document}/1 of {parent}/1", $"{document}/2 of {parent}/1", $"{child}/1 of {document}/1", $"{child}/1 of {document}/2"], links);
    }

    [Fact]
    public async Task ThePointOfCareImportKeepsTheLongitudeAndTheOpeningHoursApart()
    {
        var name = ApiFixture.Unique("Imported poc");
        // The workbook is built in memory and handed to the import; no file is written.
        using var package = new ExcelPackage();
        var sheet = package.Workbook.Worksheets.Add("Pontos Atendimento");
        // Row 1 holds the header and row 2 the single data row. Column 1 names the owning
        // organization and column 3 the point of care.
        sheet.Cells[1, 3].Value = "Ponto de Atendimento";
        // Column 17 is the longitude and column 23 the opening hours.
        (sheet.Cells[2, 1].Value, sheet.Cells[2, 3].Value, sheet.Cells[2, 17].Value, sheet.Cells[2, 23].Value) = ("Açores", name, "-25.67", "9h-17h");
        // Each lookup sheet gets only an "Id" header, so the import finds the sheets but they hold
        // no rows.
        foreach (var lookup in new[] { "Tipo_Canal", "Divisões.Ilha", "Divisões.Concelho", "Divisões.Freguesia" })
            package.Workbook.Worksheets.Add(lookup).Cells[1, 1].Value = "Id";
        await api.ImportAsync("pointofcare", package);

        // The search finds the imported row by its unique name. Its first hit supplies the id and
        // version used for the GET.
        var found = (await api.CallAsync(HttpMethod.Post, "/poc/search", new { name })).GetProperty("pageResult").GetProperty("$values")[0];
        var imported = await api.CallAsync(HttpMethod.Get, $"/poc/{found.GetProperty("pointOfCareId")}/{found.GetProperty("pointOfCareVersion")}");
        // The longitude keeps its text form, "-25.67", and is not replaced by the opening hours
        // from the neighbouring columns.
        Assert.Equal("-25.67", imported.GetProperty("address").GetProperty("longitude").GetString());
        // Opening hours are stored per language; the Portuguese text must carry the value from
        // column 23.
        Assert.Equal("9h-17h", imported.GetProperty("texts").GetProperty("$values").EnumerateArray().Single(t => t.GetProperty("language").GetString() == "pt").GetProperty("openingHours").GetString());
    }

    [Fact]
    public async Task AnExtinctPointOfCareKeepsItsEndDate()
    {
        var texts = ApiFixture.Texts(ApiFixture.Unique("Poc"));
        var id = await CreateAsync("poc", "pkPointOfCareId", texts);
        // Channel and address are filled in before the record is taken through the states that
        // follow.
        await api.CallAsync(HttpMethod.Put, "/poc", new { pointOfCareId = id, pointOfCareVersion = 1, organization = Acores, startDate = DateTime.Today, pointOfCareActive = true, texts, channel = new { channelTypeId = 1 }, address = new { address = "Rua E" } });
        foreach (var state in new[] { 3, 4, 5 }) // submitted, pending approval, approved
            await api.CallAsync(HttpMethod.Put, "/poc/changestate", new { pointOfCareId = id, pointOfCareVersion = 1, recordStateId = state });
        // State 9 is sent together with today's end date, and the GET must return that same date.
        await api.CallAsync(HttpMethod.Put, "/poc/changestate", new { pointOfCareId = id, pointOfCareVersion = 1, recordStateId = 9, endDate = DateTime.Today });
        Assert.Equal(DateTime.Today, (await api.CallAsync(HttpMethod.Get, $"/poc/{id}/1")).GetProperty("endDate").GetDateTime());
    }

    [Fact]
    public async Task EditingAPointOfCareCloneLeavesTheOriginalsChannelAndAddress()
    {
        var texts = ApiFixture.Texts(ApiFixture.Unique("Poc"));
        // A point of care is created with a text in each language.
        Assert.Equal(System.Net.HttpStatusCode.BadRequest, (await api.SendAsync(HttpMethod.Post, "/poc", new { texts = texts[..1], organization = Acores, startDate = DateTime.Today })).Status);
        var id = await CreateAsync("poc", "pkPointOfCareId", texts);
        // Local builder of a full update body; only the id, channel type and address vary between
        // the two PUTs.
        object Fill(int pointOfCareId, int channelTypeId, string address) =>
            new { pointOfCareId, pointOfCareVersion = 1, organization = Acores, startDate = DateTime.Today, pointOfCareActive = true, texts, channel = new { channelTypeId }, address = new { address } };
        await api.CallAsync(HttpMethod.Put, "/poc", Fill(id, 1, "Rua A"));

        // A point-of-care clone returns its new id under pkPointOfCareId, the same name the create
        // uses.
        var clone = (await api.CallAsync(HttpMethod.Post, "/poc/clone", new { pointOfCareId = id, pointOfCareVersion = 1 })).GetProperty("pkPointOfCareId").GetInt32();
        // The clone gets channel type 5 and "Rua C"; the original must keep channel type 1 and
        // "Rua A".
        await api.CallAsync(HttpMethod.Put, "/poc", Fill(clone, 5, "Rua C"));

        var original = await api.CallAsync(HttpMethod.Get, $"/poc/{id}/1");
        Assert.Equal(1, original.GetProperty("channel").GetProperty("channelTypeId").GetInt32());
        Assert.Equal("Rua A", original.GetProperty("address").GetProperty("address").GetString());
    }
}
