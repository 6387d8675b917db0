/*
 * Holds one process-wide connection string, which stays empty until some code assigns it.
 */
namespace Torsavex.CES.API.Core.Data.Misc;

public static class DataSettings
{
    public static string ConnectionString = "";
}
