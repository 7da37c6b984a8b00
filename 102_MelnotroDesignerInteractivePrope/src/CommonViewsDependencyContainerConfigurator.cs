using Autofac;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Common.Views
{
    /// <summary>
    /// Registers the common views with the host container: the resources their views are drawn with.
    /// </summary>
    public static class CommonViewsDependencyContainerConfigurator
    {
        public static void Configure(ContainerBuilder builder)
        {
            builder.RegisterType<InteractiveCommonPropertyResourceProvider>().As<IPropertyResourceProvider>().SingleInstance();
        }
    }
}
