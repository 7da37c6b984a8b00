/*
 * Checks how the PCB primitive view model wraps external objects by wrapper kind, and that the net
 * action row shows on the panel but not in a dialog. Wrapping null gives null, a net or a drill
 * pair gets its own interface wrapper around the same object, and a kind with no PCB case throws.
 * Visibility follows IsDialogMode as it stands at each query.
 */
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using RT_PCB;
using Xunit;

namespace IppProviders.Tests
{
    public class PcbViewsCls2Tests
    {
        [Fact]
        public void PcbViewModelWrapsNetsAndDrillPairsByKindAndRefusesAnUnknownKind()
        {
            var viewModel = new PcbPrimitiveViewModel(HostObject.Create<INavigationPcbService>());
            var net = HostObject.Create<IPCB_Net>();
            var drillPair = HostObject.Create<IPCB_DrillLayerPair>();

            Assert.Null(viewModel.WrapExternalObject(null, BaseWrapperType.PcbNet));
            Assert.Same(net, Assert.IsType<PcbNetInterfaceWrapper>(viewModel.WrapExternalObject(net, BaseWrapperType.PcbNet)).WrappedObject);
            Assert.Same(drillPair, Assert.IsType<PcbDrillPairInterfaceWrapper>(viewModel.WrapExternalObject(drillPair, BaseWrapperType.PcbDrillPair)).WrappedObject);
            // SchHarnessType has no PCB case, so the call throws even for a valid net.
            Assert.Throws<UnexpectedCaseException>(() => viewModel.WrapExternalObject(net, BaseWrapperType.SchHarnessType));
        }

        [Fact]
        public void NetActionIsShownOnThePanelAndHiddenInADialog()
        {
            var viewModel = new PcbNetPrimitiveViewModel(HostObject.Create<INavigationPcbService>(), HostObject.Create<ISettingsService>());
            var behavior = new PcbNetActionBehavior(viewModel);

            Assert.True(behavior.GetPropertyVisible(NetActionPropertyNames.IsExtraActionAvailable));
            // The behavior reads IsDialogMode on each query, so switching it after construction
            // hides the row.
            viewModel.IsDialogMode = true;
            Assert.False(behavior.GetPropertyVisible(NetActionPropertyNames.IsExtraActionAvailable));
        }
    }
}
