// Stands in for Serilog.Enrichers.GlobalLogContext (GlobalLogContext.PushProperty and the
// FromGlobalLogContext enricher): properties pushed here, process-wide, are added to every log
// event of a logger enriched from it; the latest push of a name wins until it is disposed.
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Serilog.Context;

public static class GlobalLogContext
{
    private static readonly List<(string Name, object Value, bool Destructure)> properties = new();

    public static IDisposable PushProperty(string name, object value, bool destructureObjects = false)
    {
        var property = (name, value, destructureObjects);
        lock (properties) properties.Add(property);
        return new Pop(() => { lock (properties) properties.Remove(property); });
    }

    internal static void Enrich(LogEvent logEvent, ILogEventPropertyFactory factory)
    {
        lock (properties)
        {
            for (int i = properties.Count - 1; i >= 0; i--)
                logEvent.AddPropertyIfAbsent(factory.CreateProperty(properties[i].Name, properties[i].Value, properties[i].Destructure));
        }
    }

    private sealed class Pop(Action pop) : IDisposable
    {
        public void Dispose() => pop();
    }
}

public static class GlobalLogContextLoggerConfigurationExtensions
{
    public static LoggerConfiguration FromGlobalLogContext(this LoggerEnrichmentConfiguration enrich)
        => enrich.With(new GlobalLogContextEnricher());

    private sealed class GlobalLogContextEnricher : ILogEventEnricher
    {
        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory) => GlobalLogContext.Enrich(logEvent, propertyFactory);
    }
}
