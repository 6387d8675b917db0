using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace Torsavex.CES.API.Core.Domain.Services
{
    /// <summary>
    /// Registers the repository, index and service classes of one part against their interfaces.
    /// The part is named by the end of its assembly name, e.g. "CES.API.Core.Data".
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddRepositories(this IServiceCollection services, ServiceLifetime lifetime, string assemblyName)
            => services.AddClasses(lifetime, assemblyName, "Repository");

        public static IServiceCollection AddIndices(this IServiceCollection services, ServiceLifetime lifetime, string assemblyName)
            => services.AddClasses(lifetime, assemblyName, "Indice");

        public static IServiceCollection AddServices(this IServiceCollection services, ServiceLifetime lifetime, string assemblyName)
            => services.AddClasses(lifetime, assemblyName, "Service");

        private static IServiceCollection AddClasses(this IServiceCollection services, ServiceLifetime lifetime, string assemblyName, string suffix)
        {
            var classes = FindAssembly(assemblyName).GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && t.IsPublic && t.Name.EndsWith(suffix));

            foreach (var type in classes)
            {
                foreach (var contract in type.GetInterfaces().Where(i => i.Assembly == type.Assembly))
                {
                    services.Add(new ServiceDescriptor(contract, type, lifetime));
                }
            }

            return services;
        }

        private static Assembly FindAssembly(string assemblyName)
        {
            var loaded = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => a.GetName().Name?.EndsWith(assemblyName) == true);
            if (loaded != null)
                return loaded;

            var file = Directory.GetFiles(AppContext.BaseDirectory, "*" + assemblyName + ".dll").First();
            return Assembly.LoadFrom(file);
        }
    }
}
