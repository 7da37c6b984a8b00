using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// A wrapper around an integer coordinate, that will be measured based on a configurable MeasurementSystem.
    /// </summary>
    public class PcbIntegerMeasurementWrapper : MeasurementWrapper
    {
        /// <summary>
        /// Kept as a constant so bindings and notifications use the same name.
        /// </summary>
        public const string ValuePropertyName = "Value";

        public PcbIntegerMeasurementWrapper(int wrappedObject, IMeasurementSystemProvider pcbDataObject) : base(wrappedObject, pcbDataObject)
        {
        }

        public int Value
        {
            // The cast assumes the stored object is still a boxed int; setting it through any
            // other path breaks this getter.
            get => (int)WrappedObject;
            set
            {
                WrappedObject = value;
                NotifyPropertyChanged(ValuePropertyName);
            }
        }
    }
}
