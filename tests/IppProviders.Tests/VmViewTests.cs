/*
 * Checks which availability property VariantsBehavior shows for a variant data object. When both a
 * variant and a component are available, only IsComponentAvailable is visible. IsVariantAvailable
 * becomes visible again once the component is no longer available. The behavior reads the entity
 * on each query, because changing GetIsComponentAvailable after construction changes the answer.
 */
using Interop;
using InteractiveProperties.Providers.VM.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.VM.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.VM.Views;
using Melnotro.VariantManager.Contracts.Integration;
using Xunit;

namespace IppProviders.Tests
{
    public class VmViewTests
    {
        [Fact]
        public void VariantPropertiesGiveWayToTheSelectedComponent()
        {
            var variant = HostObject.Create<IVariantsEntity>();
            HostObject.Answer(variant, "GetIsVariantAvailable", true);
            HostObject.Answer(variant, "GetIsComponentAvailable", true);
            var viewModel = new VariantsViewModel { DataObjects = new IDataObject[] { new VariantsDataObject(variant, null) } };
            var behavior = new VariantsBehavior(viewModel);

            Assert.False(behavior.GetPropertyVisible(nameof(VariantsViewModel.IsVariantAvailable)));
            Assert.True(behavior.GetPropertyVisible(nameof(VariantsViewModel.IsComponentAvailable)));
            // IsVariantComponentAvailable stays hidden while both flags are true.
            Assert.False(behavior.GetPropertyVisible(nameof(VariantsViewModel.IsVariantComponentAvailable)));

            HostObject.Answer(variant, "GetIsComponentAvailable", false);
            Assert.True(behavior.GetPropertyVisible(nameof(VariantsViewModel.IsVariantAvailable)));
        }
    }
}
