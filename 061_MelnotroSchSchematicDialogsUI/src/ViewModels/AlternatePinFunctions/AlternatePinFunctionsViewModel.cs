/*
 * Backs the dialog's checkboxes: one for showing the pin name as a function and one for each
 * function defined on the pin. Init copies the pin's state into these. Every later change is
 * written straight back to the pin through InvokeDataModelAction, which brackets the write with
 * modifying and modified notifications and then redraws the pin. The pin name may be turned off
 * only while at least one defined function is selected.
 */
using Melnotro;
using Melnotro.Controls.Wpf;
using SCHInterfaces;
using System;
using System.Linq;
using Rt_Schematic;

namespace Melnotro.Sch.SchematicDialogs.UI.ViewModels.AlternatePinFunctions
{
    public class AlternatePinFunctionsViewModel : NotifyPropertyChangedBase
    {
        private const ushort ModifyingMessage = 2;
        private const ushort ModifiedMessage = 3;

        private static ISch_ServerInterface schServer;
        private bool pinNameSelected;
        private ISchPin schPin;

        public ObservableCollectionEx<FunctionViewModel> DefinedPinFunctions { get; } = new ObservableCollectionEx<FunctionViewModel>();

        public string PinName => schPin.GetState_Name();

        public bool PinNameEnabled => AnyDefinedFunctionSelected();

        public bool PinNameSelected
        {
            get => pinNameSelected;
            set => SetShowPinNameAsFunction(value);
        }

        public void Init(ISchPin pin)
        {
            schPin = pin;
            // The pin stores the inverse flag, which hides the name, so it is negated here.
            pinNameSelected = !schPin.GetState_HidePinNameAsFunction();
            DefinedPinFunctions.Clear();

            // Pin function indices are 1-based, and each row gets SetDefinedFunction as its change
            // callback.
            for (var i = 1; i <= schPin.GetDefinedFunctionsCount(); i++)
            {
                var definedFunction = schPin.GetDefinedFunction(i);
                var isFunctionNameSelected = IsFunctionNameSelected(definedFunction);

                DefinedPinFunctions.Add(new FunctionViewModel(definedFunction, isFunctionNameSelected, SetDefinedFunction));
            }
        }

        private bool IsFunctionNameSelected(string functionName)
        {
            for (var j = 1; j <= schPin.GetSelectedFunctionsCount(); j++)
            {
                // Matching ignores case, so a defined "TX" counts as selected when the pin lists
                // "tx".
                if (string.Equals(functionName, schPin.GetSelectedFunction(j),
                        StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        private bool AnyDefinedFunctionSelected() => DefinedPinFunctions.Any(i => i.IsSelected);

        private void SetShowPinNameAsFunction(bool isSelected)
        {
            // Turning the name off is refused when no function is selected. The notification below
            // is still raised, so the bound checkbox snaps back to the stored value.
            if (isSelected || AnyDefinedFunctionSelected())
            {
                pinNameSelected = isSelected;

                InvokeDataModelAction(() => schPin.SetState_HidePinNameAsFunction(!isSelected));
            }

            OnPropertyChanged(nameof(PinNameSelected));
        }

        private void SetDefinedFunction(string functionName, bool isSelected)
        {
            // This runs after the row has stored its new value, so the check sees the updated
            // selection. Unchecking the last selected function forces the pin name back on through
            // the property setter.
            if (!AnyDefinedFunctionSelected())
            {
                PinNameSelected = true;
            }

            InvokeDataModelAction(() =>
            {
                if (isSelected)
                {
                    schPin.AddSelectedFunction(functionName);
                    return;
                }

                schPin.RemoveSelectedFunctionByName(functionName);
            });

            OnPropertyChanged(nameof(PinNameEnabled));
        }

        private void InvokeDataModelAction(Action action)
        {
            // The server module is looked up once and cached in a static field shared by all
            // instances. If it is not found, the notifications are skipped but the action still
            // runs.
            schServer ??= DXP.GlobalVars.Client.GetServerModuleByName("SCH") as ISch_ServerInterface;
            schServer?.GetState_RobotManager().SendMessage(schPin as ISch_BasicContainer, null, ModifyingMessage, null);
            try
            {
                action.Invoke();
            }
            finally
            {
                // Because this is in finally, the modified notification and the redraw follow the
                // modifying notification even when the action throws.
                schServer?.GetState_RobotManager().SendMessage(schPin as ISch_BasicContainer, null, ModifiedMessage, null);
                schPin?.GraphicallyInvalidate();
            }
        }
    }
}
