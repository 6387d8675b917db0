/*
 * Holds the connection settings for the client: up to three host URLs and the basic-auth
 * credentials. They are read either from the "ElasticSearchSettings" configuration section or
 * passed in directly. The client uses each host only when it is non-empty.
 */
using Microsoft.Extensions.Configuration;

namespace Torsavex.CES.API.ElasticSearch;

public class ElasticSearchSettings
{
    public ElasticSearchSettings(IConfiguration configuration)
    {
        // A missing key yields null, which GetConnectionSettings then skips.
        Host1 = configuration["ElasticSearchSettings:Host1"];
        Host2 = configuration["ElasticSearchSettings:Host2"];
        Host3 = configuration["ElasticSearchSettings:Host3"];
        Username = configuration["ElasticSearchSettings:Username"];
        Password = configuration["ElasticSearchSettings:Password"];
    }

    public ElasticSearchSettings(string host1, string host2, string host3, string username, string password)
    {
        Host1 = host1;
        Host2 = host2;
        Host3 = host3;
        Username = username;
        Password = password;
    }

    public string? Host1 { get; set; }
    public string? Host2 { get; set; }
    public string? Host3 { get; set; }
    public string? Username { get; set; }

    public string? Password { get; set; }
}
