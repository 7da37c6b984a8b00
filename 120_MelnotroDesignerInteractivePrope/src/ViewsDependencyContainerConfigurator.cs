using Autofac;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// Registers the views framework's services with the host container: view model selection
    /// and caching, behaviours, change accumulation, converters and the property factory.
    /// </summary>
    public static class ViewsDependencyContainerConfigurator
    {
        public static void Configure(ContainerBuilder builder)
        {
            builder.RegisterType<ViewModelService>().As<IViewModelService>().SingleInstance();
            builder.RegisterType<BehaviorService>().As<IBehaviorService>().SingleInstance();
            builder.RegisterType<ChangeAccumulationService>().As<IChangeAccumulationService>().SingleInstance();
            builder.RegisterType<ConverterFactory>().As<IConverterFactory>().SingleInstance();
            builder.RegisterType<FactoryPropertyViewModel>().As<IFactoryPropertyViewModel>().SingleInstance();
        }
    }
}
