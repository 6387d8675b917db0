using Microsoft.Extensions.Configuration;
using Serilog;

namespace Torsavex.CES.API.Core.Logger
{
    /// <summary>
    /// Builds the global Serilog logger, which <see cref="Log"/> writes through, from the
    /// "Serilog" settings section.
    /// </summary>
    public static class SerilogConfiguration
    {
        public static void Config(IConfiguration configuration)
        {
            Serilog.Log.Logger = new LoggerConfiguration()
                .ReadFrom.Configuration(configuration)
                .CreateLogger();
        }
    }
}
