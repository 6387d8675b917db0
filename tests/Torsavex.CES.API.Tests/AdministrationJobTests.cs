/*
 * Drives administration features through the in-process API that the shared Api collection fixture
 * starts and signs in as user01. Some tests write rows straight into MySQL with
 * DataSettings.ConnectionString to set up data, then check what the API returns. Mail delivery and
 * the Hangfire maintenance job finish after the call returns, so those tests poll the SMTP log or
 * the database in short delays until a limit, then assert once.
 */
using Hangfire;
using Hangfire.Storage;
using System.Text.Json;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using MySql.Data.MySqlClient;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Data.Misc;
using Xunit;

namespace Torsavex.CES.API.Tests;

/// <summary>Users and profiles, mail, notifications, parameters and the timers, through the running API.</summary>
[Collection("Api")]
public class AdministrationJobTests(ApiFixture api)
{
    /// <summary>
    /// A GUID mailbox keeps each user's email unique across runs. The user gets the given profile
    /// at organization 1.
    /// </summary>
    private async Task<(int Id, string Email)> CreateUserAsync(int profileId)
    {
        var email = $"{Guid.NewGuid():N}@mail.example";
        var id = await api.CallAsync(HttpMethod.Post, "/users", new { name = email, email, language = "pt", active = true, profiles = new[] { new { profileId, organizationId = 1 } } });
        return (id.GetInt32(), email);
    }

    [Fact]
    public async Task AUserWithANewProfileIsFoundBySearchingThatProfile()
    {
        // ApiFixture.Unique keeps the profile name unique, so the search finds exactly one user
        // with it.
        var profile = (await api.CallAsync(HttpMethod.Post, "/profiles", new { name = ApiFixture.Unique("Profile"), permissions = new[] { 11 } })).GetInt32();
        var (_, email) = await CreateUserAsync(profile);
        var found = await api.CallAsync(HttpMethod.Post, "/users/search", new { profileIds = new[] { profile } });
        // Lists arrive as $values arrays because the API serializes with reference preservation,
        // the same format behind the $id check in CallAsync.
        Assert.Equal(email, found.GetProperty("pageResult").GetProperty("$values").EnumerateArray().Single().GetProperty("email").GetString());
    }

    [Fact]
    public async Task AGeneratedPasswordIsMailedToTheUser()
    {
        var (id, email) = await CreateUserAsync(3);
        await api.CallAsync(HttpMethod.Put, "/users/generatepassword", new { userId = id });

        // The SMTP debugging server that test.sh starts prints each mail it receives to this log.
        for (var i = 0; i < 50 && !File.ReadAllText("/tmp/ces-smtp.log").Contains($"To: {email}"); i++) await Task.Delay(100);
        Assert.Contains($"To: {email}", File.ReadAllText("/tmp/ces-smtp.log"));
    }

    [Fact]
    public async Task TheSignedInUserCountsAndSearchesOnlyTheirOwnNotifications()
    {
        Assert.True((await api.CallAsync(HttpMethod.Post, "/notifications/count", new { })).GetInt32() >= 0);

        // A notification between other users stays out of a search that names no type.
        var body = ApiFixture.Unique("Not yours");
        using var db = new MySqlConnection(DataSettings.ConnectionString);
        db.Open();
        // Both source and target are user 1, while the signed-in user01 is user 3, so this row
        // belongs to someone else.
        new MySqlCommand($"INSERT INTO notifications (Message_Title, Message_Body, Created, FK_Created_By, Active, Deleted) VALUES ('Other', '{body}', NOW(), 1, 1, 0); " +
            "INSERT INTO notification_users (FK_Notification_Id, FK_Source_User_Id, FK_Target_User_Id, Notification_Readed, Created, FK_Created_By, Active, Deleted) VALUES (LAST_INSERT_ID(), 1, 1, 0, NOW(), 1, 1, 0)", db).ExecuteNonQuery();
        var found = await api.CallAsync(HttpMethod.Post, "/notifications/search", new { });
        // The search body is empty, so no notification type is named.
        Assert.DoesNotContain(found.GetProperty("pageResult").GetProperty("$values").EnumerateArray(), n => n.GetProperty("messageBody").GetString() == body);
    }

    [Fact]
    public async Task ClosingAnOlderConnectionLeavesTheNewerOneToBeNotified()
    {
        var token = await api.SignInAsync();
        HubConnection Connect() => new HubConnectionBuilder().WithUrl(new Uri(api.Client.BaseAddress, "/notificationsHub"), o =>
        {
            // The test server has no network listener, so the hub client uses its in-memory
            // handler over long polling.
            o.HttpMessageHandlerFactory = _ => api.Server.CreateHandler();
            o.Transports = HttpTransportType.LongPolling;
            o.AccessTokenProvider = () => Task.FromResult(token);
        }).Build();
        await using var older = Connect();
        await using var newer = Connect();
        await older.StartAsync();
        await newer.StartAsync();
        await older.StopAsync();
        // Stopping the older connection is handled asynchronously on the server, so the test waits
        // before reading the session cache.
        await Task.Delay(500);
        // user01 is user 3; the hub keeps one connection per user id and username.
        Assert.Equal(newer.ConnectionId, await CacheManager.SignalRSessions.GetAsync("3user01@mail.example"));
    }

    [Fact]
    public async Task TheDivisionListsAnswerAPlainGet() =>
        Assert.NotEmpty((await api.CallAsync(HttpMethod.Get, "/settings/divisions?lang=pt")).GetProperty("divisionTypeList").GetProperty("$values").EnumerateArray());

    [Fact]
    public async Task TheParameterSearchFindsTheSeededTokenTimeoutWhoseValueStaysAnInt()
    {
        var page = await api.CallAsync(HttpMethod.Post, "/parameter/search", new { name = "TokenTimeout" });
        var found = page.GetProperty("pageResult").GetProperty("$values")[0];
        Assert.Equal("TokenTimeout", found.GetProperty("name").GetString());
        var parameter = await api.CallAsync(HttpMethod.Get, $"/parameter/{found.GetProperty("parameterId").GetInt32()}");
        var update = parameter.Deserialize<Dictionary<string, JsonElement>>();
        // 3000000000 is above the largest int, 2147483647, so the update must be rejected with
        // InvalidParameterValue.
        update["value"] = ApiFixture.Json("\"3000000000\"");
        Assert.Equal("InvalidParameterValue", ApiFixture.Json((await api.SendAsync(HttpMethod.Put, "/parameter", update)).Text).GetProperty("description").GetString());
    }

    [Fact]
    public void TheMaintenanceTimerIsRegisteredAtStart()
    {
        // Two checks: the job is registered with Hangfire, and exactly one timer_jobs row exists
        // for it.
        using (var connection = JobStorage.Current.GetConnection())
            Assert.Contains(connection.GetRecurringJobs(), j => j.Id == "Maintenance");

        using var db = new MySqlConnection(DataSettings.ConnectionString);
        db.Open();
        Assert.Equal(1L, new MySqlCommand("SELECT COUNT(*) FROM timer_jobs WHERE PK_Timer_Job_Id = 'Maintenance'", db).ExecuteScalar());
    }

    [Fact]
    public async Task TheMaintenanceTimerNotifiesEachOrganizationEndingIn30DaysOnItsOwn()
    {
        var parent = await api.CreateOrganizationAsync(ApiFixture.Unique("Ending parent"));
        string[] names = [ApiFixture.Unique("Ending"), ApiFixture.Unique("Ending")];
        using var db = new MySqlConnection(DataSettings.ConnectionString);
        db.Open();
        // the parent's own administrator is the one told
        new MySqlCommand($"INSERT INTO users_profiles (FK_User_Id, FK_Profile_Id, Organization_Id, Created, FK_Created_By) VALUES (1, 1, {parent}, NOW(), 1)", db).ExecuteNonQuery();
        foreach (var name in names)
            new MySqlCommand($"UPDATE organizations SET End_Date = DATE_ADD(CURDATE(), INTERVAL 30 DAY) WHERE PK_Organization_Id = {await api.CreateOrganizationAsync(name, parent)}", db).ExecuteNonQuery();

        RecurringJob.TriggerJob("Maintenance");
        var bodies = new List<string>();
        // Rereads every 100 ms, up to 100 times, until both notices exist.
        for (var i = 0; i < 100 && bodies.Count < 2; i++, await Task.Delay(100))
        {
            bodies.Clear();
            using var reader = new MySqlCommand($"SELECT Message_Body FROM notifications WHERE Message_Body LIKE '%{names[0]}%' OR Message_Body LIKE '%{names[1]}%'", db).ExecuteReader();
            while (reader.Read()) bodies.Add(reader.GetString(0));
        }
        Assert.Equal(2, bodies.Count);
        // Each body must name exactly one of the two organizations, so a single notice listing
        // both fails.
        Assert.All(bodies, body => Assert.Single(names, body.Contains));
    }
}
