/*
 * Exposes the arrow position of PCB dimensions as a combo box property with two fixed choices,
 * inside and outside. The getter reads the wrapped arrow-position value and finds the shared item
 * whose Model equals it. The setter hands DataObjectsUnchecked to the update strategy with a
 * lambda that calls SetArrowPosition with the chosen item's Model. It then raises change
 * notifications so the combo box and its defined flag refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Dimension;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DimensionArrowPositionViewModel : PropertyViewModelBase<PcbDimensionDataObject>, ISimpleComboBoxPropertyViewModel
    {
        /// <summary>
        /// Taken from the shared properties data at construction, and used by the SelectedItem
        /// setter to write to the data objects.
        /// </summary>
        private readonly IUpdateStrategy updateStrategy;

        /// <summary>
        /// Built once and shared by every instance. Items hands out this same list, so the two
        /// entries and their order are the same for every selection of dimensions.
        /// </summary>
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStatic = new List<ISimpleComboBoxItemPropertyViewModel>
        {
            new DimensionArrowPositionItemVIewModel(DimensionArrowPosition.GetDisplayName(TDimensionArrowPosition.eDimArrow_Inside), TDimensionArrowPosition.eDimArrow_Inside),
            new DimensionArrowPositionItemVIewModel(DimensionArrowPosition.GetDisplayName(TDimensionArrowPosition.eDimArrow_Outside), TDimensionArrowPosition.eDimArrow_Outside),
        };

        public DimensionArrowPositionViewModel(IReadOnlyList<PcbDimensionDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override void Update()
        {
            // An empty property name tells listeners that any property may have changed, so
            // bindings re-read both SelectedItem and SelectedItemIsDefined.
            this.RaisePropertyChanged(String.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Dimension_ArrowPosition;
            yield return this.SelectedItem.Name;
        }

        public override string PropAutomationId => "ArrowPosition";

        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.Dimension_ArrowPosition;

        public IList<ISimpleComboBoxItemPropertyViewModel> Items => ItemsStatic;

        public ISimpleComboBoxItemPropertyViewModel SelectedItem
        {
            get
            {
                // Compares each item's Model with the value returned by GetFromFirstObjectChecked.
                // When no item matches, FirstOrDefault returns null.
                return Items.Cast<DimensionArrowPositionItemVIewModel>()
                    .FirstOrDefault(item => item.Model == this.GetFromFirstObjectChecked(dimension => dimension.ArrowPosition.WrappedObject));
            }
            set
            {
                // The cast inside the lambda expects one of the Items entries, and any other
                // ISimpleComboBoxItemPropertyViewModel type makes it throw. SetArrowPosition runs
                // inside InvokeDomainMethod for each dimension the strategy passes to the lambda.
                this.updateStrategy.ExecuteUpdate(this.DataObjectsUnchecked, (dimension) =>
                {
                    dimension.InvokeDomainMethod(() => dimension.SetArrowPosition(((DimensionArrowPositionItemVIewModel)value).Model));
                }, PropertyId, "ArrowPosition", true);

                // Both notifications are raised only after ExecuteUpdate returns, so listeners
                // re-read values that have already been written.
                this.RaisePropertyChanged(nameof(this.SelectedItem));
                this.RaisePropertyChanged(nameof(this.SelectedItemIsDefined));
            }
        }

        public bool SelectedItemIsDefined
        {
            get
            {
                return this.GetIsPropertyValueDefined(dimension => dimension.ArrowPosition.WrappedObject);
            }
        }
    }
}
