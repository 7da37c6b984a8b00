/*
 * Base for wrappers whose shown values depend on the board's measurement system. The
 * wrapped-object constructor subscribes to the provider's change event. On each change, the
 * handler first raises a property change for MeasurementSystem and then calls the overridable hook
 * with the new system.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public abstract class PcbMeasurementInterfaceWrapper : BaseExtrernalInterfaceWrapper
    {
        protected IMeasurementSystemProvider PcbDataObject { get; }
        
        protected PcbMeasurementInterfaceWrapper(object wrappedObject, IMeasurementSystemProvider pcbDataObject) : base(wrappedObject)
        {
            this.PcbDataObject = pcbDataObject;
            PcbDataObject.MeasurementSystemChanged += PcbDataObjectOnMeasurementSystemChanged;
        }

        /// <summary>
        /// The empty-value constructor does not subscribe, so placeholders never see measurement
        /// changes.
        /// </summary>
        protected PcbMeasurementInterfaceWrapper(string emptyValue, IMeasurementSystemProvider pcbDataObject) : base(emptyValue)
        {
            this.PcbDataObject = pcbDataObject;            
        }      

        public MeasurementSystem MeasurementSystem => PcbDataObject.MeasurementSystem;

        /// <summary>
        /// Does nothing by default. Overrides run after the MeasurementSystem notification has
        /// already been raised.
        /// </summary>
        protected virtual void MeasurementSystemChanged(MeasurementSystem measurement)
        {
            
        }
        private void PcbDataObjectOnMeasurementSystemChanged(object sender, MeasurementChangedEventArgs args)
        {            
            NotifyPropertyChanged(nameof(MeasurementSystem));
            MeasurementSystemChanged(args.MeasurementSystem);
        }
    }
}
