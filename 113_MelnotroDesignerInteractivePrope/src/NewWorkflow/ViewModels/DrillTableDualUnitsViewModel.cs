/*
 * Exposes a drill table's unit settings to a property grid: a unit choice drawn from a fixed
 * two-entry list, and a flag for showing secondary units. Values are read from the first object of
 * the selection. Writes go through the shared update strategy to every selected object. The unit
 * choice is stored inverted: the getter shows the unit opposite the primary units, and the setter
 * writes the opposite of the picked unit.
 */
using System;
using System.Collections.Generic;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DrillTableDualUnitsViewModel : PropertyViewModelBase<PcbDrillTableDataObject>
    {
        private readonly IUpdateStrategy updateStrategy;
        /// <summary>
        /// Static, so every instance shares the same two items. Each unit must stay in this list,
        /// since SelectedUints looks items up with First, which throws when nothing matches.
        /// </summary>
        private static readonly List<UnitsItemViewModel> UnitsTypesStatic = new List<UnitsItemViewModel>
        {
            new UnitsItemViewModel(RT_PCB.TUnit.eMetric, Resources.Units_Metric),
            new UnitsItemViewModel(RT_PCB.TUnit.eImperial, Resources.Units_Imperial)
        };

        public DrillTableDualUnitsViewModel(IReadOnlyList<PcbDrillTableDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            // Kept so the setters can route every edit through the strategy taken from the shared
            // properties data.
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public IList<UnitsItemViewModel> UnitsTypes => UnitsTypesStatic;

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.DrillTable_DualUnits;
        }

        public override string PropAutomationId => "DualUnits";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public bool PrimaryUnitsIsDefined => GetIsPropertyValueDefined(drill => drill.PrimaryUnits);
        public bool UseSecondaryUnitsIsDefined => GetIsPropertyValueDefined(drill => drill.UseSecondaryUnits);
        
        public UnitsItemViewModel SelectedUints
        {
            get
            {
                // When primary units are not defined across the selection, returns null so no unit
                // appears selected.
                if (!PrimaryUnitsIsDefined)
                {
                    return null;
                }
                // Example: metric primary units yield the imperial item, and imperial primary
                // units yield the metric item.
                return GetFromFirstObjectChecked(drill => drill.PrimaryUnits) == RT_PCB.TUnit.eMetric
                    ? UnitsTypes.First(item => item.Units == RT_PCB.TUnit.eImperial)
                    : UnitsTypes.First(item => item.Units == RT_PCB.TUnit.eMetric);
            }
            set
            {
                // Mirrors the getter: picking the metric item sets Units to imperial, and picking
                // imperial sets metric. The change is reported under the PrimaryUnits name.
                if (value.Units == RT_PCB.TUnit.eMetric)
                {
                    updateStrategy.ExecuteUpdate(DataObjectsUnchecked, drill => drill.Units = RT_PCB.TUnit.eImperial, PropertyId,nameof(PcbDrillTableDataObject.PrimaryUnits));
                }
                else
                {
                    updateStrategy.ExecuteUpdate(DataObjectsUnchecked, drill => drill.Units = RT_PCB.TUnit.eMetric, PropertyId, nameof(PcbDrillTableDataObject.PrimaryUnits));
                }
                // Notifies the binding and then any dependents; DependentPropertiesIds is empty
                // for this property.
                RaisePropertyChanged(nameof(SelectedUints));
                InvokeNotifyDependentProperties();
            }
        }

        public bool UseSecondaryUnits
        {
            get => GetFromFirstObjectChecked(drill => drill.UseSecondaryUnits);
            // Writes the flag to every selected table in one strategy call; this setter raises no
            // change notification of its own.
            set =>
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, drill => drill.UseSecondaryUnits = value, PropertyId, nameof(PcbDrillTableDataObject.UseSecondaryUnits));
        }
    }
}
