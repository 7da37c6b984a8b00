/*
 * Exposes the Locked3D flag of the selected board regions as a check box. The value shown is read
 * from the first region. A write goes to every selected region through the shared update strategy,
 * then raises Value and ValueIsDefined and notifies dependents; this type lists none of its own.
 * The box becomes read-only when the first region's layer stack is flex, and
 * BoardRegionLayerStackViewModel names this type as a dependent so that state is rechecked after a
 * stack change.
 */
#nullable enable

using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BoardRegionLocked3DViewModel : PropertyViewModelBase<PcbBoardRegionDataObject>, ISimpleCheckBoxPropertyViewModel, IPropertyViewModelBase
    {
        private readonly IUpdateStrategy updateStrategy;

        public BoardRegionLocked3DViewModel(IReadOnlyList<PcbBoardRegionDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override void Update()
        {
            this.RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
        }

        public override string PropAutomationId => "Locked3D";

        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.BoardRegion_3DLocked;

        /// <summary>
        /// Only the first region decides the read-only state: when its layer stack IsFlex, the box
        /// cannot be edited, even if other selected regions use rigid stacks.
        /// </summary>
        protected override bool IsReadOnlyOverride() => GetFromFirstObjectChecked(region => region.LayerStack.IsFlex);

        public bool Value
        {
            get => GetFromFirstObjectChecked(region => region.Locked3D);
            set
            {
                // The same boolean is written to every region in DataObjectsUnchecked, so a mixed
                // selection becomes uniform after one click.
                this.updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                    region => region.Locked3D = value, PropertyId, "Locked3D");
                this.RaisePropertyChanged(nameof(Value));
                this.RaisePropertyChanged(nameof(ValueIsDefined));
                this.InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// The base helper compares Locked3D across the selection, so the check box can show a
        /// mixed state instead of the first region's value.
        /// </summary>
        public bool ValueIsDefined => GetIsPropertyValueDefined(region => region.Locked3D);
    }
}
