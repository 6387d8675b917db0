using Torsavex.CES.API.Core.Domain.Models.ElasticSearch;
using Torsavex.CES.API.ElasticSearch;
using Torsavex.CES.API.ElasticSearch.Documents;
using Torsavex.CES.API.ElasticSearch.Indices;
using Xunit;

namespace Torsavex.CES.API.Tests;

/// <summary>
/// Writes through the index classes to the Elasticsearch stand-in on 127.0.0.1:9200 (started by
/// scripts/services.sh) and reads back through the search alias.
/// </summary>
public class ElasticSearchIndexTests
{
    [Fact]
    public async Task DocumentsWrittenToTheIndicesAreFoundThroughTheSearchAlias()
    {
        var settings = new ElasticSearchSettings("http://127.0.0.1:9200", null, null, "elastic", "elastic");
        // The stand-in keeps documents between runs, so each run searches for a word of its own.
        string word = "ces" + Guid.NewGuid().ToString("N")[..8];

        await new OrganizationIndice(settings).CreateOrUpdateAsync(word, new OrganizationDocument
        {
            Id = word, Code = "ORG-" + word, Active = true, Pt = new { type = "Organização", name = "Direção " + word }
        });
        await new ServiceIndice(settings).CreateOrUpdateAsync(word, new ServiceDocument
        {
            Id = word, Code = "SRV-" + word, ServiceActive = true, Pt = new { type = "Serviço", name = "Vacinação " + word }
        });

        var alias = new AliasIndice(settings);
        var found = await alias.SearchAsync(new ElasticSearchSearchModel { Query = word });
        var missing = await alias.SearchAsync(new ElasticSearchSearchModel { Query = word, Index = ["pointofcare"] });
        // Two spaces between words leave no empty word in the query.
        var spaced = await alias.SearchAsync(new ElasticSearchSearchModel { Query = word + "  " + word });

        Assert.Equal(2, found.Total);
        Assert.Equal(new[] { "organization", "service" }, found.Items.Select(i => i.Index).OrderBy(i => i));
        Assert.Contains(found.Items, i => i.Code == "SRV-" + word && i.Id == word);
        Assert.Equal(0, missing.Total);
        Assert.Equal(2, spaced.Total);
    }
}
