/*
 * Offers metric and imperial precision choices for a drill table, showing the choice that matches
 * each table's raw precision value. Both lists are filled once in the constructor, metric with 1
 * to 5 digits and imperial with 1 to 4, and are not rebuilt afterwards. Getters read the raw
 * precision from the first selected object and look up the item with the same Value. Setters store
 * the chosen Value on every selected table through the shared update strategy, inside
 * InvokeDomainMethod.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DrillTablePrecisionViewModel : PropertyViewModelBase<PcbDrillTableDataObject>
    {
        private readonly IUpdateStrategy updateStrategy;
        public ObservableCollectionEx<DrillTablePrecisionItemViewMode> MetricPrecisions { get; } = new ObservableCollectionEx<DrillTablePrecisionItemViewMode>();
        public ObservableCollectionEx<DrillTablePrecisionItemViewMode> ImperialPrecisions { get; } = new ObservableCollectionEx<DrillTablePrecisionItemViewMode>();

        public DrillTablePrecisionViewModel(IReadOnlyList<PcbDrillTableDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            // Items are added with change events suppressed, before any view binds to the lists.
            using (MetricPrecisions.DeclareSuppressChangeEventsBlock())
            {
                MetricPrecisions.AddRange(GetPrecisions(1, 5));
            }
            using (ImperialPrecisions.DeclareSuppressChangeEventsBlock())
            {
                ImperialPrecisions.AddRange(GetPrecisions(1, 4));
            }
        }

        /// <summary>
        /// Lets the view tell which precision list applies to the primary units, judged from the
        /// first selected object.
        /// </summary>
        public bool PrimaryUnitIsMetric => GetFromFirstObjectChecked(drillTable => drillTable.PrimaryUnits == RT_PCB.TUnit.eMetric);

        public bool ImperialPrecisionIsDefined => GetIsPropertyValueDefined(drillTable => drillTable.GetRawImperialPrec());

        public bool MetricPrecisionIsDefined => GetIsPropertyValueDefined(drillTable => drillTable.GetRawMetricPrec());

        public DrillTablePrecisionItemViewMode SelectedImperialPrecision
        {
            get
            {
                if (ImperialPrecisionIsDefined)
                {
                    // Also returns null when the stored precision lies outside 1 to 4, since no
                    // item matches.
                    return ImperialPrecisions.FirstOrDefault(precision => precision.Value == GetFromFirstObjectChecked(drillTable => drillTable.GetRawImperialPrec()));
                }

                return null;
            }
            // Recorded under the name "ImperialPrec"; this setter raises no property change
            // itself.
            set =>
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                    drillTable => drillTable.InvokeDomainMethod(() => drillTable.SetRawImperialPrec(value.Value)),
                    PropertyId,
                    "ImperialPrec");
        }

        public DrillTablePrecisionItemViewMode SelectedMetricPrecision
        {
            get
            {
                if (MetricPrecisionIsDefined)
                {
                    // Values outside 1 to 5 find no item and yield null.
                    return MetricPrecisions.FirstOrDefault(precision => precision.Value == GetFromFirstObjectChecked(drillTable => drillTable.GetRawMetricPrec()));
                }

                return null;
            }
            set =>
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                    drillTable => drillTable.InvokeDomainMethod(() => drillTable.SetRawMetricPrec(value.Value)),
                    PropertyId,
                    "MetricPrec");
        }

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.DrillTable_PrimaryPrecision;
            yield return Resources.DrillTable_DualPrecision;
            // The labels of the current selections are searchable too, so a search for "0.001" can
            // find this property.
            var imperialPrecision = SelectedImperialPrecision;
            if (imperialPrecision != null)
            {
                yield return imperialPrecision.Name;
            }
            var metricPrecision = SelectedMetricPrecision;
            if (metricPrecision != null)
            {
                yield return metricPrecision.Name;
            }
        }

        public override string PropAutomationId => "Precisions";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        /// <summary>
        /// Builds one item per digit count from from to to inclusive, each labelled as a decimal
        /// step followed by its fraction.
        /// </summary>
        private IEnumerable<DrillTablePrecisionItemViewMode> GetPrecisions(int from, int to)
        {
            for (int i = from; i <= to; ++i)
            {
                var adjustment = string.Empty;
                if (i >= 1)
                {
                    // adjustment becomes i zeros, for example "000" for i = 3.
                    adjustment = adjustment.PadLeft(i, '0');
                }
                // Drops one zero after "0.", so i = 3 gives "0.00" and the label "0.001 (1/1000)",
                // while i = 1 gives "0." and "0.1 (1/10)".
                var resolutionText = adjustment.Length == 0 ? string.Empty : "0." + adjustment.Substring(1, adjustment.Length - 1);
                yield return new DrillTablePrecisionItemViewMode(i, $"{resolutionText}1 (1/1{adjustment})", this);
            }
        }
    }
}
