using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace Torsavex.CES.API.Tests;

/// <summary>
/// The API as Startup joins it, on the MariaDB, Redis and stand-ins that test.sh starts: its start
/// creates and seeds ces.api.database when empty.
/// </summary>
public class AccountLoginTests : IClassFixture<WebApplicationFactory<Program>>
{
    private const string FrontEndClientId = "00000000-0000-0000-0000-000000000001";
    private readonly HttpClient client;

    public AccountLoginTests(WebApplicationFactory<Program> factory)
    {
        client = factory.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
    }

    private static JsonElement Json(string text) => JsonDocument.Parse(text).RootElement;

    [Fact]
    public async Task GovSignInRedirectsToTheClientWithATokenTheApiAccepts()
    {
        var login = Json(await client.GetStringAsync($"/account/login?clientId={FrontEndClientId}"));
        Assert.Equal(0, login.GetProperty("code").GetInt32());

        // The provider sends the person back to /authcallback; RestrictDomain wants its Referer.
        var callback = new HttpRequestMessage(HttpMethod.Get, new Uri(login.GetProperty("data").GetString()).PathAndQuery);
        callback.Headers.Referrer = new Uri("https://auth.example/");
        var redirect = await client.SendAsync(callback);

        Assert.Equal(HttpStatusCode.Redirect, redirect.StatusCode);
        var location = redirect.Headers.Location.ToString();
        Assert.StartsWith("https://frontend.example/authcallback?response=", location);
        var response = Json(Encoding.UTF8.GetString(Convert.FromBase64String(Uri.UnescapeDataString(location.Split("response=")[1]))));
        Assert.Equal(0, response.GetProperty("Code").GetInt32());

        var refresh = new HttpRequestMessage(HttpMethod.Get, "/account/refreshtoken");
        refresh.Headers.Authorization = new AuthenticationHeaderValue("Bearer", response.GetProperty("Data").GetProperty("token").GetString());
        var refreshed = await client.SendAsync(refresh);
        Assert.Equal(HttpStatusCode.OK, refreshed.StatusCode);
        Assert.Equal(0, Json(await refreshed.Content.ReadAsStringAsync()).GetProperty("code").GetInt32());

        var withoutToken = await client.GetAsync("/account/refreshtoken");
        Assert.NotEqual(HttpStatusCode.OK, withoutToken.StatusCode);
    }

    [Fact]
    public async Task AnUnknownClientIsRefused()
    {
        var login = Json(await client.GetStringAsync($"/account/login?clientId={Guid.NewGuid()}"));
        Assert.NotEqual(0, login.GetProperty("code").GetInt32());
        Assert.Equal("ClientNotFound", login.GetProperty("description").GetString());
    }
}
