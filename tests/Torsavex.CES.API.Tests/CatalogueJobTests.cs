using Xunit;

namespace Torsavex.CES.API.Tests;

/// <summary>Points of care, services, documents and locations under "Açores", through HTTP.</summary>
[Collection("Api")]
public class CatalogueJobTests(ApiFixture api)
{
    private static readonly object Acores = new { id = 1, version = 1 };

    [Theory]
    [InlineData("poc", "pkPointOfCareId", "pointOfCareId")]
    [InlineData("document", "id", "documentId")]
    [InlineData("location", "id", "locationId")]
    public async Task OneIsCreatedUnderAnOrganizationAndFound(string path, string createdId, string id)
    {
        var name = ApiFixture.Unique(path);
        var created = (await api.CallAsync(HttpMethod.Post, $"/{path}", new { texts = ApiFixture.Texts(name), organization = Acores, startDate = DateTime.Today }))
            .GetProperty(createdId).GetInt32();
        var found = await api.CallAsync(HttpMethod.Get, $"/{path}/{created}/1");
        Assert.Equal(created, found.GetProperty(id).GetInt32());
        Assert.Equal(1, found.GetProperty("organization").GetProperty("id").GetInt32());
        Assert.Contains(name, found.GetRawText());
    }

    [Fact]
    public async Task AServiceIsCreatedFilledInAndSubmitted()
    {
        var texts = ApiFixture.Texts(ApiFixture.Unique("Service"));
        var id = (await api.CallAsync(HttpMethod.Post, "/service", new { texts, organization = Acores, startDate = DateTime.Today })).GetProperty("serviceId").GetInt32();
        Assert.Equal(2, (await api.CallAsync(HttpMethod.Get, $"/service/{id}/1")).GetProperty("recordStateTypeId").GetInt32());

        // Submitting validates the service type.
        await api.CallAsync(HttpMethod.Put, "/service", new { serviceId = id, serviceVersion = 1, serviceTypeId = 1, organization = Acores, startDate = DateTime.Today, serviceActive = true, texts });
        await api.CallAsync(HttpMethod.Put, "/service/changestate", new { serviceId = id, serviceVersion = 1, recordStateId = 3 });
        Assert.Equal(3, (await api.CallAsync(HttpMethod.Get, $"/service/{id}/1")).GetProperty("recordStateTypeId").GetInt32());
    }
}
