using System.Text;
using Xunit;

namespace Torsavex.CES.API.Tests;

/// <summary>Organizations, the tree view, the reports and the integration search, through HTTP.</summary>
[Collection("Api")]
public class OrganizationJobTests(ApiFixture api)
{
    [Fact]
    public async Task AnOrganizationIsCreatedFilledInAndTakenToApproved()
    {
        var name = ApiFixture.Unique("Org");
        var id = await api.CreateOrganizationAsync(name);
        Assert.Equal(2, (await api.CallAsync(HttpMethod.Get, $"/organizations/organization/{id}/1")).GetProperty("recordStateTypeId").GetInt32());

        // What approval validates: NIPC, type, economic activity, division, group, address, the can-have flags.
        await api.CallAsync(HttpMethod.Put, "/organizations/organization", new
        {
            organizationId = id, organizationVersion = 1, nipc = "500000000", organizationTypeId = 1, economicActivityId = 1,
            startDate = DateTime.Today, organizationActive = true, groupName = 1, canHaveServices = true, canHavePointsOfCare = true,
            divisionTypeId = 1, divisionId = 1, parentOrganization = new { id = 1, version = 1 }, address = new { }, texts = ApiFixture.Texts(name)
        });
        foreach (var state in new[] { 3, 4, 5 }) // submitted, pending approval, approved
            await api.CallAsync(HttpMethod.Put, "/organizations/organization/changestate", new { organizationId = id, organizationVersion = 1, recordStateId = state });

        var found = (await api.CallAsync(HttpMethod.Post, "/organizations/organization/search", new { name })).GetProperty("pageResult").GetProperty("$values");
        Assert.Equal(5, found.EnumerateArray().Single(o => o.GetProperty("organizationId").GetInt32() == id).GetProperty("recordStateTypeId").GetInt32());
    }

    [Fact]
    public async Task TheTreeOfAcoresShowsANewChild()
    {
        var name = ApiFixture.Unique("Tree");
        await api.CreateOrganizationAsync(name);
        var tree = await api.CallAsync(HttpMethod.Post, "/treeview/get", new { id = 1, version = 1, levelDeep = 1, onlyPublish = false });
        Assert.Contains(tree.GetProperty("children").GetProperty("$values").EnumerateArray(), c => c.GetProperty("name").GetString() == name);
    }

    [Fact]
    public async Task TheOrganizationCountReportCountsSubOrganizationsAndExportsAPdf()
    {
        var parent = new { id = await api.CreateOrganizationAsync(ApiFixture.Unique("Report")), version = 1 };
        await api.CreateOrganizationAsync(ApiFixture.Unique("Report child"), parent.id);
        Assert.Equal(1, (await api.CallAsync(HttpMethod.Post, "/report/organization", new { organization = parent })).GetInt32());

        var export = await api.CallAsync(HttpMethod.Post, "/report/organization", new { organization = parent, export = true });
        Assert.StartsWith("%PDF", Encoding.ASCII.GetString(export.GetProperty("data").GetBytesFromBase64()));
    }

    [Fact]
    public async Task TheIntegrationSearchFindsTheApprovedAcores()
    {
        var page = await api.CallAsync(HttpMethod.Post, "/integration/organizations", new { id = 1, pageSize = 10, lang = "pt" });
        Assert.Equal("Açores", page.GetProperty("pageResult").GetProperty("$values")[0].GetProperty("name").GetString());
    }
}
