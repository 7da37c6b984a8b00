using Autofac;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>
    /// Registers the data model's shared services with the host container: the data object
    /// factory that routes requests to the providers, and the message bus.
    /// </summary>
    public static class DataModelDependencyContainerConfigurator
    {
        public static void Configure(ContainerBuilder builder)
        {
            builder.RegisterType<DataObjectFactory>().As<IDataObjectFactory>().SingleInstance();
            builder.RegisterType<EventAggregator>().As<IEventAggregator>().SingleInstance();
        }
    }
}
