// Stand-in for DevExpress.Mvvm.ServiceContainer: the services registered for a view model, found by type.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Mvvm
{
    public class ServiceContainer
    {
        private readonly List<object> services = new List<object>();

        public static ServiceContainer Default { get; } = new ServiceContainer();

        public void RegisterService(object service)
        {
            services.Remove(service);
            services.Add(service);
        }

        /// <summary>The last registered service of the type, or null.</summary>
        public T GetService<T>() where T : class => services.OfType<T>().LastOrDefault();
    }
}
