/*
 * Harness-specific factory that adds no behaviour of its own: it passes the dependency container
 * and helper to the schematic data-object factory and exposes that factory under
 * IHarnessDataObjectFactory so harness services can resolve it.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using InteractiveProperties.Providers.Harness.DataModel.Contracts;
using InteractiveProperties.Providers.Harness.DataModel.DataObjects;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness
{
    internal class HarnessDataObjectFactory : SchDataObjectFactory, IHarnessDataObjectFactory
    {
        public HarnessDataObjectFactory(IDependencyContainer dependencyContainer, IEdpDataObjectHelper dataObjectHelper)
            : base(dependencyContainer, dataObjectHelper) { }
    }
}
