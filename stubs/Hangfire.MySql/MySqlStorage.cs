// Stands in for Hangfire.MySql's MySqlStorage: jobs are kept by Hangfire.InMemory, and the
// storage's <prefix>DistributedLock table is created in the connection string's database when
// PrepareSchemaIfNecessary is set, as the API alters that table at start.
using Hangfire.InMemory;
using Hangfire.Storage;
using MySqlConnector;

namespace Hangfire.MySql;

public class MySqlStorage : JobStorage
{
    private readonly InMemoryStorage storage = new();

    public MySqlStorage(string connectionString, MySqlStorageOptions options)
    {
        if (options.PrepareSchemaIfNecessary)
        {
            using var connection = new MySqlConnection(connectionString);
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = $"CREATE TABLE IF NOT EXISTS `{options.TablesPrefix}DistributedLock` (" +
                "`Resource` varchar(100) NOT NULL, `CreatedAt` datetime(6) NOT NULL) ENGINE=InnoDB";
            command.ExecuteNonQuery();
        }
    }

    public override bool LinearizableReads => storage.LinearizableReads;
    public override IMonitoringApi GetMonitoringApi() => storage.GetMonitoringApi();
    public override IStorageConnection GetConnection() => storage.GetConnection();
    public override bool HasFeature(string featureId) => storage.HasFeature(featureId);
    public override string ToString() => storage.ToString();
}
