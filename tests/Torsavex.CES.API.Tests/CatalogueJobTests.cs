using Xunit;

namespace Torsavex.CES.API.Tests;

/// <summary>Points of care, services, documents and locations under "Açores", through HTTP.</summary>
[Collection("Api")]
public class CatalogueJobTests(ApiFixture api)
{
    /// <summary>
    /// Organization 1 at version 1, which every create here names as its owner.
    /// </summary>
    private static readonly object Acores = new { id = 1, version = 1 };

    /// <summary>
    /// Each row gives the path, the id member of the create answer and the id member of the read
    /// answer; these members differ by resource.
    /// </summary>
    [Theory]
    [InlineData("poc", "pkPointOfCareId", "pointOfCareId")]
    [InlineData("document", "id", "documentId")]
    [InlineData("location", "id", "locationId")]
    public async Task OneIsCreatedUnderAnOrganizationAndFound(string path, string createdId, string id)
    {
        var name = ApiFixture.Unique(path);
        var created = (await api.CallAsync(HttpMethod.Post, $"/{path}", new { texts = ApiFixture.Texts(name), organization = Acores, startDate = DateTime.Today }))
            .GetProperty(createdId).GetInt32();
        // Read at version 1, the version a new record starts at.
        var found = await api.CallAsync(HttpMethod.Get, $"/{path}/{created}/1");
        Assert.Equal(created, found.GetProperty(id).GetInt32());
        Assert.Equal(1, found.GetProperty("organization").GetProperty("id").GetInt32());
        // The raw JSON is searched, so the name is found wherever the resource keeps its texts.
        Assert.Contains(name, found.GetRawText());
    }

    [Fact]
    public async Task AServiceIsCreatedFilledInAndSubmitted()
    {
        var texts = ApiFixture.Texts(ApiFixture.Unique("Service"));
        var id = (await api.CallAsync(HttpMethod.Post, "/service", new { texts, organization = Acores, startDate = DateTime.Today })).GetProperty("serviceId").GetInt32();
        // A new service has record state id 2 as the API returns it.
        Assert.Equal(2, (await api.CallAsync(HttpMethod.Get, $"/service/{id}/1")).GetProperty("recordStateTypeId").GetInt32());

        // Submitting validates the service type.
        var online = new { isVirtual = true, url = "https://svc.example/a" };
        // The @ prefix is needed because virtual is a C# keyword. The member is still sent as
        // "virtual".
        await api.CallAsync(HttpMethod.Put, "/service", new { serviceId = id, serviceVersion = 1, serviceTypeId = 1, organization = Acores, startDate = DateTime.Today, serviceActive = true, texts, @virtual = online });

        // A clone carries its online address.
        var clone = (await api.CallAsync(HttpMethod.Post, "/service/clone", new { serviceId = id, serviceVersion = 1 })).GetProperty("id").GetInt32();
        Assert.Equal(online.url, (await api.CallAsync(HttpMethod.Get, $"/service/{clone}/1")).GetProperty("virtual").GetProperty("url").GetString());

        await api.CallAsync(HttpMethod.Put, "/service/changestate", new { serviceId = id, serviceVersion = 1, recordStateId = 3 });
        Assert.Equal(3, (await api.CallAsync(HttpMethod.Get, $"/service/{id}/1")).GetProperty("recordStateTypeId").GetInt32());
    }

    [Fact]
    public async Task EditingAPointOfCareCloneLeavesTheOriginalsChannelAndAddress()
    {
        var texts = ApiFixture.Texts(ApiFixture.Unique("Poc"));
        var id = (await api.CallAsync(HttpMethod.Post, "/poc", new { texts, organization = Acores, startDate = DateTime.Today })).GetProperty("pkPointOfCareId").GetInt32();
        // Fill builds the whole update body. Only the channel type and the address change between
        // the original and the clone.
        object Fill(int pointOfCareId, int channelTypeId, string address) =>
            new { pointOfCareId, pointOfCareVersion = 1, organization = Acores, startDate = DateTime.Today, pointOfCareActive = true, texts, channel = new { channelTypeId }, address = new { address } };
        await api.CallAsync(HttpMethod.Put, "/poc", Fill(id, 1, "Rua A"));

        var clone = (await api.CallAsync(HttpMethod.Post, "/poc/clone", new { pointOfCareId = id, pointOfCareVersion = 1 })).GetProperty("pkPointOfCareId").GetInt32();
        // The clone gets other values (5, "Rua C"), so any channel or address row it shares with
        // the original shows in the checks below.
        await api.CallAsync(HttpMethod.Put, "/poc", Fill(clone, 5, "Rua C"));

        var original = await api.CallAsync(HttpMethod.Get, $"/poc/{id}/1");
        Assert.Equal(1, original.GetProperty("channel").GetProperty("channelTypeId").GetInt32());
        Assert.Equal("Rua A", original.GetProperty("address").GetProperty("address").GetString());
    }
}
