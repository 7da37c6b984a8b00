using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// Base of the PCB row wrappers whose values are lengths: the data object that lists them tells
    /// the measurement system the values are shown in. The wrapped value can be replaced.
    /// </summary>
    public abstract class MeasurementWrapper : BaseWrapper, IBaseWrapper
    {
        private object wrappedObject;

        protected MeasurementWrapper(object wrappedObject, IMeasurementSystemProvider dataObject)
            : base(wrappedObject)
        {
            this.wrappedObject = wrappedObject;
            DataObject = dataObject;
            ListenToMeasurementSystem();
        }

        protected MeasurementWrapper(string emptyValue, IMeasurementSystemProvider dataObject)
            : base(emptyValue)
        {
            DataObject = dataObject;
            ListenToMeasurementSystem();
        }

        public IMeasurementSystemProvider DataObject { get; }

        public MeasurementSystem MeasurementSystem => DataObject?.MeasurementSystem ?? MeasurementSystem.Metric;

        public new object WrappedObject
        {
            get => wrappedObject;
            set => wrappedObject = value;
        }

        object IBaseWrapper.WrappedObject => wrappedObject;

        /// <summary>Called when the data object's measurement system changes; the shown values follow it.</summary>
        protected virtual void MeasurementSystemChanged(MeasurementSystem measurement)
        {
            NotifyPropertyChanged(nameof(MeasurementSystem));
        }

        /// <summary>True when every wrapper of the selection has the same value.</summary>
        protected bool GetDefinedValue<TWrapper, TValue>(IEnumerable<TWrapper> wrappers, Func<TWrapper, TValue> getter)
        {
            return wrappers.Select(getter).Distinct().Take(2).Count() < 2;
        }

        private void ListenToMeasurementSystem()
        {
            if (DataObject != null)
                DataObject.MeasurementSystemChanged += (sender, args) => MeasurementSystemChanged(args.MeasurementSystem);
        }
    }
}
