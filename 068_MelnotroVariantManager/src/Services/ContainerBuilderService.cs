/*
 * Builds one Autofac container by letting each provider, in the order given, add its registrations
 * to a shared ContainerBuilder; no providers gives an empty container.
 */
using Melnotro.VariantManager.Contracts.Services;
using Autofac;

namespace Melnotro.VariantManager.Services
{
    public static class ContainerBuilderService
    {
        public static IContainer Build(params IContainerServiceProvider[] providers)
        {
            var builder = new ContainerBuilder();
            foreach (var provider in providers)
            {
                provider.Register(builder);
            }

            return builder.Build();
        }
    }
}
