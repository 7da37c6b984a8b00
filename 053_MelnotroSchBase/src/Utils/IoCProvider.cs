using Autofac;

namespace Melnotro.Sch.Base.Utils;

/// <summary>
/// The schematic parts' shared container: registrations go to the shared builder, the built
/// container then resolves for everyone.
/// </summary>
public static class IoCProvider
{
    private static readonly ContainerBuilder builder = new ContainerBuilder();
    private static IContainer container;

    public static ContainerBuilder GetBuilder() => builder;

    public static void SetContainer(IContainer value) => container = value;

    public static T Resolve<T>() => container.Resolve<T>();

    public static T ResolveOptional<T>() where T : class => container.ResolveOptional<T>();
}
