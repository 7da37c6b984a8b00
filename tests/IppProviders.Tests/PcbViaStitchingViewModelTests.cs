using System;
using System.Linq;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using Xunit;

namespace IppProviders.Tests
{
    public class PcbViaStitchingViewModelTests
    {
        /// <summary>
        /// An edit of the stitching is held as a pending change, which asks once to be applied or
        /// cancelled; cancelling drops the edits and the prompt, and the next edit asks again.
        /// </summary>
        [Fact]
        public void PendingStitchingChangesAskOnceToBeAppliedAndCancellingDropsThem()
        {
            // The program resolves the views' change accumulation service once, from its container.
            var accumulation = (IChangeAccumulationService)Activator.CreateInstance(
                typeof(BaseViewModel).Assembly.GetType("Melnotro.Designer.InteractiveProperties.Views.ChangeAccumulationService"), true);
            typeof(BaseViewModelDependenciesProvider).GetProperty(nameof(BaseViewModelDependenciesProvider.ChangeAccumulationService)).SetValue(null, accumulation);
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            HostObject.Answer(DXP.GlobalVars.Client, "GetInternalOptions", HostObject.Create<RT_ClientServerInterface.IInternalOptions>());
            var viewModel = new PcbViaStitchingViewModel(HostObject.Create<INavigationPcbService>(), HostObject.Create<ISettingsService>());
            // A selection with no stitching in it: the stitchings' layer rows hold WPF colours, which Mono can't load.
            ((IViewModel)viewModel).DataObjects = new IDataObject[0];

            viewModel.Stagger = true;
            viewModel.IsConstrainArea = true;

            var pending = Assert.IsType<PanelNotificationMessage>(Assert.Single(viewModel.NotificationMessages));
            Assert.Equal(NotificationMessageType.Form, pending.MessageType);
            Assert.Equal(new[] { "Apply", "Cancel" }, pending.Commands.Keys.ToArray());
            Assert.Same(viewModel.CancelCumulativeChangesCommand, pending.Commands["Cancel"]);
            Assert.True(accumulation.HasAccumulatedPropertyValue(viewModel, "IsConstrainArea"));

            pending.Commands["Cancel"].Execute(null);

            Assert.Empty(viewModel.NotificationMessages);
            Assert.False(accumulation.HasAccumulatedChanges(viewModel));

            // A dialog applies its edits itself and never asks.
            viewModel.IsDialogMode = true;
            viewModel.Stagger = false;
            Assert.Empty(viewModel.NotificationMessages);
            viewModel.IsDialogMode = false;
            viewModel.Stagger = true;
            Assert.Single(viewModel.NotificationMessages);
        }
    }
}
