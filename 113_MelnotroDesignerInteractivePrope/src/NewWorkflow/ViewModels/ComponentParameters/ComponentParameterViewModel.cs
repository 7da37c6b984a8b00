/*
 * Aggregates one component parameter across a multi-selection. The first value is kept, and
 * AddValue clears IsDefinedValue once any later value differs, after which the flag never returns
 * to true. Name and Source are read from the key.
 */
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ComponentParameters
{
    class ComponentParameterViewModel : NotifyPropertyChangedBase
    {
        public bool IsDefinedValue { get; private set; } = true;

        public ComponentParameterViewModel(ParamId key, string value)
        {
            Key = key;
            Value = value;
        }

        public ParamId Key { get; }

        public string Name => Key.Name;

        public string Value { get; }

        public string Source => Key.Source;

        public void AddValue(string otherValue)
        {
            if (!IsDefinedValue)
            {
                return;
            }

            if (Value != otherValue)
            {
                IsDefinedValue = false;
            }
        }
    }
}
