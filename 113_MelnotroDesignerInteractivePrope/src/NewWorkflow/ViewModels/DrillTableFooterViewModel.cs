/*
 * Binds a checkbox, labelled by Resources.DrillTable_ShowFooter, to each drill table's
 * IncludeTotal flag. The value is read from the first selected object, and ValueIsDefined tells
 * the view whether the flag holds across the selection. Writes go through the shared update
 * strategy to every object before change notifications are raised.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DrillTableFooterViewModel : PropertyViewModelBase<PcbDrillTableDataObject>, ISimpleCheckBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;

        public DrillTableFooterViewModel(IReadOnlyList<PcbDrillTableDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            :base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.DrillTable_ShowFooter;
        }

        public override string PropAutomationId => "ShowFooter";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        /// <summary>
        /// Checkbox label, which is also the only searchable string.
        /// </summary>
        public string Name => Resources.DrillTable_ShowFooter;

        public bool Value
        {
            get => GetFromFirstObjectChecked(drill=> drill.IncludeTotal);
            set
            {
                // Applies IncludeTotal to every selected drill table through one strategy call,
                // recorded under the IncludeTotal property name.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, drill => drill.IncludeTotal = value, PropertyId, nameof(PcbDrillTableDataObject.IncludeTotal));
                RaisePropertyChanged(nameof(Value));
                InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// When false, Value taken from the first object does not describe the whole selection.
        /// </summary>
        public bool ValueIsDefined => GetIsPropertyValueDefined(drill=>drill.IncludeTotal);
    }
}
