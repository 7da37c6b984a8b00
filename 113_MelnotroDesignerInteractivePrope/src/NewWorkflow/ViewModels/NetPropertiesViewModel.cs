/*
 * Shows and edits the properties of the selected PCB nets. Displayed values are read from the
 * first data object. Edits to name, connection visibility, color and loop removal are applied to
 * every data object through the shared update strategy, and each edit then raises a change
 * notification for that property. Length and delay are turned into text by the injected
 * converters. The EditNodes command opens the single-net editor on the first object and refreshes
 * every binding if that editor reports a change.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using System.Collections.Generic;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using System;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class NetPropertiesViewModel : PropertyViewModelBase<PcbNetDataObject>
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly PcbDelayValueConverter delayFormatter;
        private readonly LengthValueConverter lengthFormatter;

        public NetPropertiesViewModel(IReadOnlyList<PcbNetDataObject> dataObjects,
            PcbPropertiesSharedData propertiesSharedData,
            PcbDelayValueConverter delayFormatter,
            LengthValueConverter lengthFormatter) : base(dataObjects)
        {
            // All edits go through this strategy, taken from the shared properties data.
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.delayFormatter = delayFormatter;
            this.lengthFormatter = lengthFormatter;
            EditNodesCommand = new SimpleCommand(EditNodes);
        }

        public ICommand EditNodesCommand { get; }

        #region Properties

        public string NetName
        {
            get => GetFromFirstObjectChecked(f => f.Name);
            set
            {
                // The new name is applied to every selected net, not only the first one shown.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, net => net.Name = value, PropertyId, string.Empty, true);
                RaisePropertyChanged(nameof(NetName));
            }
        }

        public int PinCount => GetFromFirstObjectChecked(f => f.PinCount);

        /// <summary>
        /// A null or empty class name is shown as the not-available resource text. The first object
        /// is read once for the test and again for the value.
        /// </summary>
        public string NetClassName => string.IsNullOrEmpty(GetFromFirstObjectChecked(f => f.NetClassName))
            ? Resources.Net_NA
            : GetFromFirstObjectChecked(f => f.NetClassName);

        /// <summary>
        /// Uses the first object's measurement system, so the length text follows that object's
        /// units.
        /// </summary>
        public string NetLength => GetFromFirstObjectChecked(f =>
            lengthFormatter.FormatValue(f.ActualNetLength, f.MeasurementSystem));

        public string NetDelay => GetFromFirstObjectChecked(f => delayFormatter.FormatValue(f.NetDelay));

        public bool ConnectsVisible
        {
            get => GetFromFirstObjectChecked(f => f.ConnectsVisible);
            set
            {
                // Like the other setters, this applies the value to all data objects before
                // notifying.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, net => net.ConnectsVisible = value, PropertyId, nameof(ConnectsVisible), true);
                RaisePropertyChanged(nameof(ConnectsVisible));
            } 
        }

        public uint Color
        {
            get => GetFromFirstObjectChecked(f => f.Color);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, net => net.Color = value, PropertyId, nameof(Color), true);
                RaisePropertyChanged(nameof(Color));
            }
        }

        public bool LoopRemoval
        {
            get => GetFromFirstObjectChecked(f => f.LoopRemoval);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, net => net.LoopRemoval = value, PropertyId, nameof(LoopRemoval), true);
                RaisePropertyChanged(nameof(LoopRemoval));
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// An empty property name refreshes every binding, so values are re-read from the data
        /// objects.
        /// </summary>
        public override void Update()
            {
                RaisePropertyChanged(string.Empty);
            }

        /// <summary>
        /// Both the fixed labels and the current values are offered, so a search can match either.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Net_LoopRemoval;
            yield return Resources.Net_Nodes;
            yield return Resources.Net_NetClass;
            yield return Resources.Net_NetDelay;
            yield return Resources.Net_NetLength;
            yield return NetClassName!;
            yield return NetLength!;
            yield return NetDelay!;
            yield return NetName;
        }

        public override string PropAutomationId => "Net";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        /// <summary>
        /// No other property view model is notified when these values change.
        /// </summary>
        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        #endregion
        
        #region Private methods

        private void EditNodes()
        {
            // Refreshes all bindings only when EditSingleNet returns true; otherwise nothing is
            // re-read.
            if (GetFromFirstObjectChecked(f => f.EditSingleNet()))
            {
                RaisePropertyChanged(string.Empty);
            }
        }

        #endregion
    }
}
