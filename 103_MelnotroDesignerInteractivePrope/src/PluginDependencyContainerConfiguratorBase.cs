using System.Reflection;
using Autofac;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Base of the plug-in configurators: hands the host's services on into the plug-in's
    /// container.
    /// </summary>
    public abstract class PluginDependencyContainerConfiguratorBase : IPluginDependencyContainerConfigurator
    {
        protected Assembly ThisAssembly => GetType().Assembly;

        public abstract void Configure(IDependencyContainer hostContainer, ContainerBuilder builder);

        /// <summary>
        /// The plug-in resolves T to the host's own instance.
        /// </summary>
        protected void RegisterHostInstance<T>(IDependencyContainer hostContainer, ContainerBuilder builder)
        {
            builder.Register(c => hostContainer.Resolve<T>()).As<T>().ExternallyOwned();
        }

        /// <summary>
        /// Every type the host registers as T is registered as T in the plug-in as well, so the
        /// plug-in creates them with its own services.
        /// </summary>
        protected void RegisterHostTypes<T>(IDependencyContainer hostContainer, ContainerBuilder builder)
        {
            foreach (var hostObject in hostContainer.ResolveAll<T>())
            {
                builder.RegisterType(hostObject.GetType()).As<T>();
            }
        }
    }
}
