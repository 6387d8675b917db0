namespace Torsavex.CES.API.Core.Logger
{
    /// <summary>
    /// Log of the search index events, written through Serilog under its own source.
    /// </summary>
    public static class LogEventViewer
    {
        private static Serilog.ILogger Logger => Serilog.Log.ForContext("SourceContext", nameof(LogEventViewer));

        public static void OnInfo(string message, params object[] values) => Logger.Information(message, values);

        public static void OnError(string message) => Logger.Error(message);

        public static void OnError(Exception exception) => Logger.Error(exception, exception?.Message);
    }
}
