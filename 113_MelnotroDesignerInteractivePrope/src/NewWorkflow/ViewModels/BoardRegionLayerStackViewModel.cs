/*
 * Presents the layer stack chosen for the selected board regions, and that stack's color, as
 * editable properties. The constructor fills LayerStacks from the first region's available stacks.
 * Update rebuilds that list and refreshes every binding, unless the shared update strategy reports
 * that this property is being written. Both setters apply the new value to every selected region
 * through that strategy, then raise the affected bindings and notify dependents. The Locked3D view
 * model is one of those dependents, because its read-only state reads the region's layer stack.
 */
#nullable enable


using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardRegion;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BoardRegionLayerStackViewModel : PropertyViewModelBase<PcbBoardRegionDataObject>
    {
        private readonly IUpdateStrategy updateStrategy;
        /// <summary>
        /// View models to refresh after a change here: changing the stack can change the flex state
        /// that BoardRegionLocked3DViewModel reads in IsReadOnlyOverride.
        /// </summary>
        private static readonly Guid[] DependentPropertyIds = new[]
            {
                typeof(BoardRegionLocked3DViewModel).GUID,
            };

        public ObservableCollectionEx<BoardRegionLayerStackItemViewModel> LayerStacks { get; } = new();

        public BoardRegionLayerStackViewModel(IReadOnlyList<PcbBoardRegionDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.updateStrategy = propertiesSharedData.UpdateStrategy;
            this.SetupLayerStacks();
        }

        public override void Update()
        {
            // Returns early while a write to this same property is in flight, so the item list is
            // not rebuilt and rebound in the middle of that write.
            if (this.updateStrategy.IsUpdatingProperty(PropertyId))
            {
                return;
            }
            SetupLayerStacks();
            // An empty property name tells WPF bindings that every property of this view model may
            // have changed.
            this.RaisePropertyChanged(string.Empty);
        }

        public bool LayerStackIsDefined
        {
            get =>
                this.GetIsPropertyValueDefined(region => region.LayerStack);
        }

        public BoardRegionLayerStackItemViewModel SelectedLayerStack
        {
            get
            {
                // Matches each item's Id against the first region's LayerStack.SelectionKey. If no
                // item matches, FirstOrDefault yields null.
                return this.LayerStacks.FirstOrDefault(item => item.Id == this.GetFromFirstObjectChecked(region => region.LayerStack.SelectionKey));
            }
            set
            {
                // A null selection, such as the one a list control can push while it is being
                // cleared, is ignored and nothing is written.
                if (value == null)
                {
                    return;
                }
                // Runs SetLayerStack on every selected region through the update strategy, tagged
                // with this PropertyId and the "LayerStack" label.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, region => region.SetLayerStack(value.Model), PropertyId, "LayerStack");
                this.RaisePropertyChanged(nameof(SelectedLayerStack));
                this.RaisePropertyChanged(nameof(LayerStackIsDefined));
                this.RaisePropertyChanged(nameof(LayerStackColor));
                this.RaisePropertyChanged(nameof(LayerStackColorIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool LayerStackColorIsDefined
        {
            get =>
                this.GetIsPropertyValueDefined(region => region.LayerStackColor);
        }

        public uint LayerStackColor
        {
            get =>
                this.GetFromFirstObjectChecked(region => region.LayerStackColor);
            set
            {
                this.updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    region =>
                    region.InvokeDomainMethod(() =>
                    {
                        region.LayerStackColor = value;
                        region.UpdateRegionsOnBoard();
                    }),
                    PropertyId,
                    nameof(LayerStackColor));
                this.RaisePropertyChanged(nameof(LayerStackColor));
                this.RaisePropertyChanged(nameof(LayerStackColorIsDefined));
                this.InvokeNotifyDependentProperties();
            }
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.BoardRegion_LayerStack;
            // Assumes SelectedLayerStack found a matching item; with no match, reading Name
            // throws.
            yield return this.SelectedLayerStack!.Name;
        }

        public override string PropAutomationId => "LayerStack";

        public override void ReleaseDataObjects()
        {
            foreach (var item in LayerStacks)
            {
                // Each item holds a COM layer stack, which is released here before the base class
                // releases the region data objects.
                item.ReleaseComObject();
            }
            this.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => DependentPropertyIds;

        private void SetupLayerStacks()
        {
            // The list comes only from the first selected region. The `as` cast gives null to the
            // item constructor for any wrapper that is not an IPCB_LayerStack.
            var items = FirstObjectUnchecked.LayerStacks.Select(stack => new BoardRegionLayerStackItemViewModel(stack.WrappedObject as RT_PCB.IPCB_LayerStack));
            // Change events are suppressed. The constructor raises nothing, and Update raises a
            // refresh for all properties right after this call.
            this.LayerStacks.ReplaceAllSuppressChangeEvents(items);
        }
    }
}
