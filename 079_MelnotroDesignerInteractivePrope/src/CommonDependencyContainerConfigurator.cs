/*
 * Registers the colour, data-object and layer services with Autofac as single instances. Configure
 * must run on the builder before Build, or these interfaces cannot be resolved.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Autofac;

namespace Melnotro.Designer.InteractiveProperties.Common;

public class CommonDependencyContainerConfigurator
{
    public static void Configure(ContainerBuilder builder)
    {
        builder.RegisterType<ColorService>().As<IColorService>().SingleInstance();
        builder.RegisterType<EdpDataObjectHelper>().As<IEdpDataObjectHelper>().SingleInstance();
        builder.RegisterType<LayerHelperService>().As<ILayerHelperService>().SingleInstance();
    }
}
