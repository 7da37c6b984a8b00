using Autofac;
using Melnotro.DesignReuse.Contracts.Interfaces.Services;
using Melnotro.DesignReuse.UI.Services;

namespace Melnotro.DesignReuse.UI
{
    public class BootstrapperBuilder
    {
        public static void Register(ContainerBuilder builder)
        {
            // One UI service for the module: it owns the panel and the snippet dialogs.
            builder.RegisterType<DesignReuseUIService>().As<IDesignReuseUIService>().SingleInstance();
        }
    }
}
