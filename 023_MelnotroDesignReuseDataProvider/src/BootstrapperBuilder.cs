/*
 * Registers the provider manager with Autofac as one shared instance behind its interface, so
 * every resolve returns the same object.
 */
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;
using Melnotro.DesignReuse.DataProvider.DataProviders;
using Autofac;

namespace Melnotro.DesignReuse.DataProvider
{
	public class BootstrapperBuilder
	{
		public static void Register(ContainerBuilder builder)
		{			
			builder.RegisterType<ReuseItemsProvidersManager>()
				.As<IReuseItemsProvidersManager>().SingleInstance();
		}
	}
}
