using Autofac;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Exported by a provider plug-in; the host's plug-in loader finds it in the plug-in's folder
    /// and lets it fill the plug-in's container.
    /// </summary>
    public interface IPluginDependencyContainerConfigurator
    {
        void Configure(IDependencyContainer hostContainer, ContainerBuilder builder);
    }
}
