namespace Torsavex.CES.API.Core.Domain
{
    /// <summary>
    /// Holds the application's service provider once the services are registered.
    /// </summary>
    public static class ServiceLocator
    {
        public static IServiceProvider Provider { get; private set; }

        public static void SetLocatorProvider(IServiceProvider serviceProvider)
        {
            Provider = serviceProvider;
        }
    }
}
