namespace Torsavex.CES.API.Core.Logger
{
    /// <summary>
    /// Application log, written through Serilog.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Messages are passed to Serilog as templates, so any braces in them are read as
        /// placeholders.
        /// </summary>
        public static void OnInfo(string message) => Serilog.Log.Information(message);

        public static void OnWarning(string message) => Serilog.Log.Warning(message);

        public static void OnError(string message) => Serilog.Log.Error(message);

        /// <summary>
        /// The exception message becomes the template, and the exception must not be null.
        /// </summary>
        public static void OnError(Exception exception) => Serilog.Log.Error(exception, exception.Message);

        public static void OnError(Exception exception, string message) => Serilog.Log.Error(exception, message);
    }
}
