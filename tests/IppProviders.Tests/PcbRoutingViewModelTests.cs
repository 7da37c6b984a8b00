using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;
using RT_PCB;
using Xunit;

namespace IppProviders.Tests
{
    public class PcbRoutingViewModelTests
    {
        /// <summary>The data object the provider's factory makes for the host's routing process.</summary>
        private static PcbRoutingInteractiveProcessDataObject DataObjectOf(IPCB_InteractiveRoutingProcess process)
        {
            var pluginContainer = HostObject.Create<IDependencyContainer>();
            HostObject.Answer(pluginContainer, "ResolveAll", new IDataObject[] { new PcbRoutingInteractiveProcessDataObject() });
            var factory = new Melnotro.Designer.InteractiveProperties.Providers.PCB.PcbDataObjectFactory(pluginContainer, HostObject.Create<Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts.IPcbDataObjectHelper>());
            return Assert.IsType<PcbRoutingInteractiveProcessDataObject>(factory.CreateDataObjectFromExternalProcess(process));
        }

        /// <summary>
        /// The routing panel's "rounded 45" corner (the classic panel's name for 112's rounded 45
        /// degrees) reaches the host's routing process as a 45 degree corner with rounding, and
        /// shows the minimum arc size.
        /// </summary>
        [Fact]
        public void ARounded45CornerChosenInTheRoutingPanelReachesTheRoutingProcess()
        {
            var process = HostObject.Create<IPCB_InteractiveRoutingProcess>(typeof(RT_InteractiveProcess.IInteractiveProcess));
            HostObject.Answer(process, "GetState_ProcessId", 1);
            var dataObject = DataObjectOf(process);

            var viewModel = new PcbRoutingInteractiveProcessViewModel();
            viewModel.DataObjects = new[] { dataObject };
            viewModel.Initialize();
            viewModel.PcbRoutingCornerStyle = PcbRoutingCornerStyle.Rounded45;

            Assert.Equal(TRoutingCornerStyle.CornerStyle45, process.GetState_RoutingCornerStyle());
            Assert.True(process.GetState_CornerRounding());
            Assert.Equal(PcbRoutingCornerStyle.CornerStyleRouting45, viewModel.PcbRoutingCornerStyle);
            Assert.True(new PcbRoutingInteractiveProcessViewModelBehavior(viewModel).GetPropertyVisible(nameof(viewModel.MinimumArcSize)));
        }

        /// <summary>
        /// Quick routing offers only the four obstacle modes; a process still set to autoroute
        /// shows no mode chosen, and the row is built all the same.
        /// </summary>
        [Fact]
        public void QuickRoutingInAnAutorouteModeShowsTheModeRowWithNoModeChosen()
        {
            var process = HostObject.Create<IPCB_InteractiveRoutingProcess>(typeof(RT_InteractiveProcess.IInteractiveProcess));
            HostObject.Answer(process, "GetState_ProcessId", 1);
            HostObject.Answer(process, "GetState_LegacyRouter", true);
            process.SetState_RouteMode(TAdvancedRouteMode.ARAutoRouteMultiLayer);
            var dataObject = DataObjectOf(process);

            var row = new Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.RoutingRouteModeViewModel(new[] { dataObject },
                new Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.PcbPropertiesSharedData("PCB", HostObject.Create<IAnalyticsService>(), null, null, null));

            Assert.Equal(4, row.Items.Count);
            Assert.Null(row.SelectedItem);
        }

        /// <summary>
        /// Plain routing offers the full corner style list even without the angle diff-pair
        /// router, and the chosen style is one of its entries.
        /// </summary>
        [Fact]
        public void PlainRoutingCornerStyleRowSelectsAnEntryOfItsList()
        {
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            HostObject.Answer(DXP.GlobalVars.Client, "GetInternalOptions", HostObject.Create<RT_ClientServerInterface.IInternalOptions>());
            var process = HostObject.Create<IPCB_InteractiveRoutingProcess>(typeof(RT_InteractiveProcess.IInteractiveProcess));
            HostObject.Answer(process, "GetState_ProcessId", 1);
            var dataObject = DataObjectOf(process);

            var row = new Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.RoutingCornerStyleViewModel(new[] { dataObject },
                new Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.PcbPropertiesSharedData("PCB", HostObject.Create<IAnalyticsService>(), null, null, null));

            Assert.Contains(row.SelectedItem, row.Items);
        }
    }
}
