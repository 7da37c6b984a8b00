// Stand-in for the host's Melnotro.Infrastructure.Validation.ValidatorProvider: registers validators in a DI container.
using System;
using Melnotro.Infrastructure.Composition;

namespace Melnotro.Infrastructure.Validation
{
    public abstract class ValidatorProvider
    {
        protected ValidatorProvider(IDIContainer container)
        {
            Container = container;
        }

        protected IDIContainer Container { get; }

        protected void Configure(Action<IDIContainer> configure)
        {
            configure(Container);
        }
    }
}
