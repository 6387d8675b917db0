// Stands in for Hangfire.MySql's MySqlStorageOptions (the options the API sets).
using System.Transactions;

namespace Hangfire.MySql;

public class MySqlStorageOptions
{
    /// <summary>Kept for the callers; the in-memory storage wakes its workers without polling.</summary>
    public TimeSpan QueuePollInterval { get; set; } = TimeSpan.FromSeconds(15);

    /// <summary>Kept for the callers; the in-memory storage runs no database transactions.</summary>
    public IsolationLevel? TransactionIsolationLevel { get; set; }

    public string TablesPrefix { get; set; } = "Hangfire";

    public bool PrepareSchemaIfNecessary { get; set; } = true;
}
