/*
 * Builds the dependency container for one server module: data-provider and UI registrations are
 * added first, then the two module services.
 */
using Melnotro.DesignReuse.ServerModule.Services;
using Melnotro.DesignReuse.Contracts.Interfaces.Services;
using Melnotro.DesignReuse.DataProvider;
using Melnotro.DesignReuse.UI;
using Autofac;
using Rt_DesignReuse.Interfaces;

namespace Melnotro.DesignReuse.ServerModule
{
    public class Bootstrapper
    {
        public static IContainer Build()
        {
            var builder = new ContainerBuilder();
            DataProvider.BootstrapperBuilder.Register(builder);
            UI.BootstrapperBuilder.Register(builder);
            // SingleInstance gives one shared instance per container, so each module that calls
            // Build gets its own pair of services.
            builder.RegisterType<DesignReuseService>().As<IDesignReuseService>().SingleInstance();
            builder.RegisterType<NotificationService>().As<INotificationService>().SingleInstance();
            return builder.Build();
        }
    }
}
