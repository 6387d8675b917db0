using System.Diagnostics;

namespace Torsavex.CES.API.Core.Logger
{
    /// <summary>
    /// Logs, when disposed, how long the named operation took.
    /// </summary>
    public sealed class TimedOperation : IDisposable
    {
        private readonly string name;
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();

        public TimedOperation(string name)
        {
            this.name = name;
        }

        public void Dispose()
        {
            stopwatch.Stop();
            LogEventViewer.OnInfo("{Operation} took {Elapsed}ms", name, stopwatch.ElapsedMilliseconds);
        }
    }
}
