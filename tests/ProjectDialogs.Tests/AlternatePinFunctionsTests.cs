using System.Collections.Generic;
using System.Linq;
using Autofac;
using Interop;
using Melnotro.Sch.SchematicDialogs.Plugin;
using Melnotro.Sch.SchematicDialogs.UI.ViewModels.AlternatePinFunctions;
using RT_ClientServerInterface;
using SCHInterfaces;
using Xunit;

namespace ProjectDialogs.Tests
{
    public class AlternatePinFunctionsTests
    {
        [Fact]
        public void FactoryDialogRefusesNoPin()
        {
            // Running the dialog with no pin returns false.
            Assert.False(new SchematicDialogsFactory().CreateAlternatePinFunctionsDialog().Run(null));
        }

        [Fact]
        public void SelectingFunctionsWritesThemToThePinAndKeepsItsNameShownWhenNoneIsLeft()
        {
            // The view model uses the global client, so one is set before it is built.
            DXP.GlobalVars.Client = HostObject.Create<IClient>();
            var defined = new[] { "PA0", "TX", "SCL" };
            var selected = new List<string> { "tx" };
            bool hideName = true;
            var pin = HostObject.Create<ISchPin>();
            HostObject.Answer(pin, "GetState_Name", "PA0");
            // The hide-name flag lives in a local, so the test sees every value the view model
            // writes.
            HostObject.Answer(pin, "GetState_HidePinNameAsFunction", args => hideName);
            HostObject.Answer(pin, "SetState_HidePinNameAsFunction", args => hideName = (bool)args[0]);
            HostObject.Answer(pin, "GetDefinedFunctionsCount", defined.Length);
            // Function indices on the pin are 1-based: index 1 is defined[0].
            HostObject.Answer(pin, "GetDefinedFunction", args => defined[(int)args[0] - 1]);
            HostObject.Answer(pin, "GetSelectedFunctionsCount", args => selected.Count);
            HostObject.Answer(pin, "GetSelectedFunction", args => selected[(int)args[0] - 1]);
            HostObject.Answer(pin, "AddSelectedFunction", args => { selected.Add((string)args[0]); return null; });
            // Removal matches names without regard to case and returns how many were removed.
            HostObject.Answer(pin, "RemoveSelectedFunctionByName", args => selected.RemoveAll(s => string.Equals(s, (string)args[0], System.StringComparison.OrdinalIgnoreCase)));

            // The dialogs of one factory share one view model.
            var viewModel = IoCProvider.Init().Resolve<AlternatePinFunctionsViewModel>();
            viewModel.Init(pin);
            // The stored "tx" marks the defined "TX" as ticked, so selections are matched without
            // regard to case.
            Assert.Equal(new[] { false, true, false }, viewModel.DefinedPinFunctions.Select(f => f.IsSelected));
            Assert.False(viewModel.PinNameSelected);
            Assert.True(viewModel.PinNameEnabled);

            // Ticking SCL appends it and keeps the existing "tx" as stored.
            viewModel.DefinedPinFunctions[2].IsSelected = true;
            Assert.Equal(new[] { "tx", "SCL" }, selected);

            viewModel.DefinedPinFunctions[1].IsSelected = false;
            viewModel.DefinedPinFunctions[2].IsSelected = false;
            Assert.Empty(selected);
            // Once the last function is unticked, the pin name is selected again and the pin's
            // hide-name flag is cleared.
            Assert.True(viewModel.PinNameSelected);
            Assert.False(hideName);

            // With no function selected the pin name cannot be hidden.
            viewModel.PinNameSelected = false;
            Assert.True(viewModel.PinNameSelected);
            Assert.False(hideName);
        }
    }
}
