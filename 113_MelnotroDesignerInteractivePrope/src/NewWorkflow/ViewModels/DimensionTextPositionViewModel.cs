/*
 * Presents the text position of selected PCB dimensions as a combo box. The constructor decides
 * once whether the selection needs the simple list of positions or the complex one, and Items
 * returns the matching shared static list. SelectedItem maps the first object's TextPosition to an
 * item in that list. Choosing an item applies the new position through the update strategy and
 * refreshes the selection bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Dimension;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DimensionTextPositionViewModel : PropertyViewModelBase<PcbDimensionDataObject>, ISimpleComboBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;

        public DimensionTextPositionViewModel(IReadOnlyList<PcbDimensionDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            // True if even one object is an ordinate, radial or leader dimension. For example, two
            // linear dimensions plus one radial dimension get the simple list, which then also
            // governs the linear ones.
            isSimpleTextPosition = DataObjectsUnchecked.Any(dimension => dimension is PcbOrdinateDimensionDataObject
                                        || dimension is PcbRadialDimensionDataObject
                                        || dimension is PcbLeaderDimensionDataObject);
        }

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Properties.Resources.Dimension_TextPosition;
            // SelectedItem can be null for a mixed selection, so its name is only returned when set.
            var selectedItem = SelectedItem;
            if (selectedItem != null)
                yield return selectedItem.Name;
        }

        public override string PropAutomationId => "TextPosition";

        #region IReleasableViewModel

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        #endregion IReleasableViewModel

        public override Guid[] DependentPropertiesIds => [];

        #region ISimpleComboBoxPropertyViewModel

        public string Name => Properties.Resources.Dimension_TextPosition;

        public IList<ISimpleComboBoxItemPropertyViewModel> Items => isSimpleTextPosition ? ItemsSimpleStatic : ItemsComplexStatic;

        public ISimpleComboBoxItemPropertyViewModel SelectedItem
        {
            // Compares each item's Model with the first object's wrapped TextPosition and returns
            // null when no item matches, such as when that position is not in the list Items
            // currently offers.
            get => Items.Cast<DimensionTextPositionItemViewModel>().FirstOrDefault(item => item.Model == GetFromFirstObjectChecked(dimension => dimension.TextPosition.WrappedObject));
            set
            {
                // The incoming item must be a DimensionTextPositionItemViewModel, since its Model
                // is read through a cast. The change runs through InvokeDomainMethod and
                // SetTextPosition on each object instead of assigning a property.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                    dimension => dimension.InvokeDomainMethod(() => dimension.SetTextPosition(((DimensionTextPositionItemViewModel)value).Model)),
                    PropertyId, nameof(PcbDimensionDataObject.TextPosition));

                RaisePropertyChanged(nameof(SelectedItem));
                RaisePropertyChanged(nameof(SelectedItemIsDefined));
            }
        }

        public bool SelectedItemIsDefined => GetIsPropertyValueDefined(dimension => dimension.TextPosition.WrappedObject);
        /// <summary>
        /// Built once when the type is initialized and shared by all instances, so display names
        /// are fixed at that time and the same item objects serve every combo box.
        /// </summary>
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsSimpleStatic = [.. DimensionTextPosition.SimpleTextPositionsSet.Select(position => new DimensionTextPositionItemViewModel(DimensionTextPosition.GetDisplayName(position), position))];
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsComplexStatic = [.. DimensionTextPosition.ComplexTextPositionsSet.Select(position => new DimensionTextPositionItemViewModel(DimensionTextPosition.GetDisplayName(position), position))];

        private readonly bool isSimpleTextPosition;

        #endregion ISimpleComboBoxPropertyViewModel
    }
}
