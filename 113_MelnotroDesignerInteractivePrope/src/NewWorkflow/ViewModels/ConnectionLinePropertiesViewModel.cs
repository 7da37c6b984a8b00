/*
 * Displays the net, net class and net length of a PCB primitive selection as read-only text. It is
 * visible when at least one selected primitive is a connection line. Whether net classes are
 * available comes from PcbHelper.ComputePrimitiveClasses, which runs at construction and on every
 * Update, and that result gates NetClass. Net length is formatted by the injected length converter
 * using the first line's own measurement system.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class ConnectionLinePropertiesViewModel
        : PropertyViewModelBase<PcbPrimitiveDataObject>
    {
        private readonly LengthValueConverter lengthFormatter;
        /// <summary>
        /// Holds the last result of ComputePrimitiveClasses; while false, NetClass shows "N/A"
        /// whatever the data holds.
        /// </summary>
        private bool isClassesComputed;

        public ConnectionLinePropertiesViewModel(
            IReadOnlyList<PcbPrimitiveDataObject> dataObjects,
            LengthValueConverter lengthFormatter)
            : base(dataObjects)
        {
            this.lengthFormatter = lengthFormatter;
            // Computed here so that NetClass is correct on the very first binding read.
            ComputePrimitiveClasses();
        }

        protected override bool IsVisibleOverride()
        {
            // A mixed selection is shown as long as one item is a connection line.
            return DataObjectsChecked.Any(primitive => primitive is PcbConnectionLineDataObject);
        }

        /// <summary>
        /// Shows "N/A" when the net is not defined for the selection, otherwise the first line's
        /// net.
        /// </summary>
        public string Net => GetIsPropertyValueDefined(line => line.NetName)
            ? GetFromFirstObjectChecked(line => line.NetName)
            : "N/A";

        public string NetClass => isClassesComputed && GetIsPropertyValueDefined(line => line.NetClassName)
            ? GetFromFirstObjectChecked(line => line.NetClassName)
            : "N/A";

        /// <summary>
        /// Has no "N/A" fallback; the first line's length is converted with that line's measurement
        /// system and cast to string.
        /// </summary>
        public string NetLength => GetFromFirstObjectChecked(
            line => (string)lengthFormatter.Convert(line.NetLength, line.MeasurementSystem));

        public override void Update()
        {
            // Classes are recomputed before the refresh so that NetClass reads the new flag.
            ComputePrimitiveClasses();
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // Search matches both the current values and the three labels.
            yield return NetLength;
            yield return NetClass;
            yield return Net;
            yield return Resources.ConnectionLine_Net;
            yield return Resources.ConnectionLine_NetClass;
            yield return Resources.ConnectionLine_NetLength;
        }

        public override string PropAutomationId => "ConnectionLineProperties";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => [];

        private void ComputePrimitiveClasses()
        {
            isClassesComputed = PcbHelper.ComputePrimitiveClasses(DataObjectsUnchecked);
        }
    }
}
