/*
 * Represents one defined pin function as a selectable row and passes every selection change to a
 * callback supplied by its owner.
 */
using System;
using System.ComponentModel;

namespace Melnotro.Sch.SchematicDialogs.UI.ViewModels.AlternatePinFunctions
{
    public class FunctionViewModel : INotifyPropertyChanged
    {
        private readonly Action<string, bool> definedFunctionSetter;
        private bool isSelected;

        public event PropertyChangedEventHandler PropertyChanged;
        public string FunctionName { get; }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // The field is set before the callback runs, so the owner's check across all rows
                // sees the new value. Every assignment calls back, even when the value is
                // unchanged.
                isSelected = value;

                definedFunctionSetter.Invoke(FunctionName, isSelected);
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public FunctionViewModel(string functionName, bool isSelected, Action<string, bool> definedFunctionSetter)
        {
            FunctionName = functionName;
            // Assigning the field directly keeps the initial state from being written back to the
            // pin.
            this.isSelected = isSelected;
            this.definedFunctionSetter = definedFunctionSetter;
        }

        private void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
