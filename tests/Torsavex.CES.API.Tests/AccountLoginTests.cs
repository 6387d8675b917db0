/*
 * Checks the sign-in flow end to end. A token from the gov sign-in is accepted by the refresh
 * endpoint, the correlation id header is echoed or generated, and unknown clients are refused on
 * both the account and system logins.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using Xunit;

namespace Torsavex.CES.API.Tests;

[Collection("Api")]
public class AccountLoginTests(ApiFixture api)
{
    [Fact]
    public async Task GovSignInRedirectsToTheClientWithATokenTheApiAccepts()
    {
        var refresh = new HttpRequestMessage(HttpMethod.Get, "/account/refreshtoken");
        // The bearer is a fresh token from the fixture's gov sign-in, not the token the fixture
        // signed in with at start.
        refresh.Headers.Authorization = new AuthenticationHeaderValue("Bearer", await api.SignInAsync());
        var correlationId = Guid.NewGuid().ToString();
        refresh.Headers.Add("X-Correlation-ID", correlationId);
        var refreshed = await api.Client.SendAsync(refresh);
        Assert.Equal(HttpStatusCode.OK, refreshed.StatusCode);
        Assert.Equal(0, ApiFixture.Json(await refreshed.Content.ReadAsStringAsync()).GetProperty("code").GetInt32());
        // The correlation id sent in the request must come back unchanged in the response header.
        Assert.Equal(correlationId, refreshed.Headers.GetValues("X-Correlation-ID").Single());

        // A call without a correlation id is given one.
        var withoutToken = await api.Client.GetAsync("/account/refreshtoken");
        // With no bearer the refresh fails, yet the response still carries a correlation id that
        // parses as a GUID.
        Assert.NotEqual(HttpStatusCode.OK, withoutToken.StatusCode);
        Assert.True(Guid.TryParse(withoutToken.Headers.GetValues("X-Correlation-ID").Single(), out _));
    }

    [Fact]
    public async Task AnUnknownClientIsRefused()
    {
        // A random GUID is never a registered client, so the login answers a nonzero code with
        // description ClientNotFound.
        var login = ApiFixture.Json(await api.Client.GetStringAsync($"/account/login?clientId={Guid.NewGuid()}"));
        Assert.NotEqual(0, login.GetProperty("code").GetInt32());
        Assert.Equal("ClientNotFound", login.GetProperty("description").GetString());

        // The seeded front end's secret is its own, not a well-known one.
        var system = await api.Client.PostAsJsonAsync("/system/login", new { clientId = "00000000-0000-0000-0000-000000000001", clientSecret = "00000000-0000-0000-0000-000000000002" });
        Assert.Equal("ClientNotFound", ApiFixture.Json(await system.Content.ReadAsStringAsync()).GetProperty("description").GetString());
    }
}
