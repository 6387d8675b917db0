using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using OfficeOpenXml;
using Xunit;

namespace Torsavex.CES.API.Tests;

/// <summary>
/// The API as Startup joins it, on the MariaDB, Redis and stand-ins that test.sh starts: its start
/// creates and seeds ces.api.database when empty. Signed in through the gov sign-in as
/// user01@mail.example, Administrator of the seeded organization "Açores" (id 1, version 1).
/// </summary>
public class ApiFixture : IAsyncLifetime
{
    private readonly WebApplicationFactory<Program> factory = new();
    private string token;

    public HttpClient Client { get; private set; }

    public static JsonElement Json(string text) => JsonDocument.Parse(text).RootElement;

    public static object[] Texts(string name) => [new { language = "pt", name }, new { language = "en", name }];

    public static string Unique(string what) => $"{what} {Guid.NewGuid():N}"[..(what.Length + 13)];

    public async Task InitializeAsync()
    {
        Client = factory.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        token = await SignInAsync();
    }

    public async Task DisposeAsync() => await factory.DisposeAsync();

    public TestServer Server => factory.Server;

    /// <summary>Gov sign-in of the front end, as the given person or as user01: its token.</summary>
    public async Task<string> SignInAsync(string email = null)
    {
        var settings = Torsavex.Auth.Gov.GRA.Settings.Instance;
        var user01 = settings.Email;
        settings.Email = email ?? user01;
        try { return await SignInAsAsync(); }
        finally { settings.Email = user01; }
    }

    private async Task<string> SignInAsAsync()
    {
        var login = Json(await Client.GetStringAsync("/account/login?clientId=00000000-0000-0000-0000-000000000001"));
        Assert.Equal(0, login.GetProperty("code").GetInt32());

        // The provider sends the person back to /authcallback; RestrictDomain wants its Referer.
        var callback = new HttpRequestMessage(HttpMethod.Get, new Uri(login.GetProperty("data").GetString()).PathAndQuery);
        callback.Headers.Referrer = new Uri("https://auth.example/");
        var redirect = await Client.SendAsync(callback);

        Assert.Equal(HttpStatusCode.Redirect, redirect.StatusCode);
        var location = redirect.Headers.Location.ToString();
        Assert.StartsWith("https://frontend.example/authcallback?response=", location);
        var response = Json(Encoding.UTF8.GetString(Convert.FromBase64String(Uri.UnescapeDataString(location.Split("response=")[1]))));
        Assert.Equal(0, response.GetProperty("Code").GetInt32());
        return response.GetProperty("Data").GetProperty("token").GetString();
    }

    /// <summary>A call with user01's token, or the given one: its status and body.</summary>
    public async Task<(HttpStatusCode Status, string Text)> SendAsync(HttpMethod method, string path, object body = null, string bearer = null)
    {
        var request = new HttpRequestMessage(method, path) { Content = body == null ? null : JsonContent.Create(body) };
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", bearer ?? token);
        var response = await Client.SendAsync(request);
        return (response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    /// <summary>A signed-in call that must answer Code 0: its data.</summary>
    public async Task<JsonElement> CallAsync(HttpMethod method, string path, object body = null)
    {
        var (status, text) = await SendAsync(method, path, body);
        Assert.True(text.StartsWith("{\"$id\"") && Json(text).GetProperty("code").GetInt32() == 0, $"{method} {path}: {(int)status} {text}");
        return Json(text).GetProperty("data");
    }

    /// <summary>Runs an import of the workbook and waits for its status to reach 100: that status.</summary>
    public async Task<JsonElement> ImportAsync(string kind, ExcelPackage package)
    {
        var id = (await CallAsync(HttpMethod.Put, $"/import/{kind}", new { name = $"{kind}.xlsx", data = Convert.ToBase64String(package.GetAsByteArray()) })).GetString();
        var status = default(JsonElement);
        for (var i = 0; i < 150 && !(status.ValueKind == JsonValueKind.Object && status.GetProperty("status").GetInt32() == 100); i++, await Task.Delay(200))
            status = (await CallAsync(HttpMethod.Get, "/import")).GetProperty("$values").EnumerateArray().FirstOrDefault(s => s.GetProperty("id").GetString() == id);
        Assert.Equal(100, status.GetProperty("status").GetInt32());
        return status;
    }

    public async Task<int> CreateOrganizationAsync(string name, int parentId = 1) =>
        (await CallAsync(HttpMethod.Post, "/organizations/organization", new { texts = Texts(name), parentOrganization = new { id = parentId, version = 1 }, startDate = DateTime.Today }))
        .GetProperty("organizationId").GetInt32();
}

[CollectionDefinition("Api")]
public class ApiCollection : ICollectionFixture<ApiFixture>;
