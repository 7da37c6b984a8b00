/*
 * Presents the primary units of selected PCB dimensions as a combo box whose choices depend on
 * whether the selection holds angular dimensions. The constructor fixes that choice, and
 * IsVisibleOverride hides the box when angular and non-angular dimensions are mixed. SelectedItem
 * maps the first object's unit to an item. Setting a unit updates the objects through the shared
 * update strategy and then notifies the suffix, prefix, sample and text format properties listed
 * in DependentPropertyIds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DimensionUnitsViewModel : PropertyViewModelBase<PcbDimensionDataObject>, ISimpleComboBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;

        public DimensionUnitsViewModel(IReadOnlyList<PcbDimensionDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            // Set if any object is angular. A mixed selection, such as one angular and one linear
            // dimension, sets this flag to true, but IsVisibleOverride returns false for it, so
            // that combination never shows the angular list.
            isAngular = DataObjectsUnchecked.Any(dimension => dimension is PcbAngularDimensionDataObject);
        }

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            // Yields null whenever SelectedItem is null, which includes every case where
            // SelectedItemIsDefined is false.
            yield return (SelectedItem as DimensionUnitsItemViewModel)?.Name;
        }

        public override string PropAutomationId => "PrimaryUnits";

        #region IReleasableViewModel

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        #endregion IReleasableViewModel

        public override Guid[] DependentPropertiesIds => DependentPropertyIds;

        protected override bool IsVisibleOverride()
        {
            // hidden when angular and non-angular dimension data objects are mixed
            return DataObjectsChecked.All(dimension => dimension is not PcbAngularDimensionDataObject) ||
                DataObjectsChecked.All(dimension => dimension is PcbAngularDimensionDataObject);
        }

        #region ISimpleComboBoxPropertyViewModel

        public string Name => Properties.Resources.Dimension_PrimaryUnits;

        public IList<ISimpleComboBoxItemPropertyViewModel> Items => isAngular ? ItemsAngularStatic : ItemsLinearStatic;

        public ISimpleComboBoxItemPropertyViewModel SelectedItem
        {
            get
            {
                // Checked first so that an undefined value shows as no item, rather than as the
                // first object's unit.
                if (!SelectedItemIsDefined)
                {
                    return null;
                }

                return Items.Cast<DimensionUnitsItemViewModel>().FirstOrDefault(item => item.Model == GetFromFirstObjectChecked(dimension => dimension.GetDimensionUnit()));
            }
            set
            {
                // The change is recorded under the TextDimensionUnit property name. Because
                // InvokeNotifyDependentProperties is called only after ExecuteUpdate returns,
                // dependents are notified once the new unit has been set.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                    dimension => dimension.SetDimensionUnit(((DimensionUnitsItemViewModel)value).Model),
                    PropertyId, nameof(PcbDimensionDataObject.TextDimensionUnit));

                RaisePropertyChanged(nameof(SelectedItem));
                RaisePropertyChanged(nameof(SelectedItemIsDefined));

                InvokeNotifyDependentProperties();
            }
        }

        public bool SelectedItemIsDefined => GetIsPropertyValueDefined(dimension => dimension.GetDimensionUnit());
        /// <summary>
        /// Built once at type initialization and shared by every instance, so the display names are
        /// read from resources only at that moment.
        /// </summary>
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsAngularStatic =
        [
            new DimensionUnitsItemViewModel(Properties.Resources.DimensionUnits_Degrees, RT_PCB.TDimensionUnit.eDegrees),
            new DimensionUnitsItemViewModel(Properties.Resources.DimensionUnits_Radians, RT_PCB.TDimensionUnit.eRadians)
        ];

        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsLinearStatic =
        [
            new DimensionUnitsItemViewModel(Properties.Resources.DimensionUnits_Mils, RT_PCB.TDimensionUnit.eMils),
            new DimensionUnitsItemViewModel(Properties.Resources.DimensionUnits_Inches, RT_PCB.TDimensionUnit.eInches),
            new DimensionUnitsItemViewModel(Properties.Resources.DimensionUnits_Millimeters, RT_PCB.TDimensionUnit.eMillimeters),
            new DimensionUnitsItemViewModel(Properties.Resources.DimensionUnits_Centimeters, RT_PCB.TDimensionUnit.eCentimeters),
            new DimensionUnitsItemViewModel(Properties.Resources.DimensionUnits_Automatic, RT_PCB.TDimensionUnit.eAutomaticUnit)
        ];

        /// <summary>
        /// Dependent properties are identified by the GUID of each view model type; these four are
        /// notified after every unit change.
        /// </summary>
        private static readonly Guid[] DependentPropertyIds =
        [
            typeof(DimensionSuffixViewModel).GUID,
            typeof(DimensionPrefixViewModel).GUID,
            typeof(DimensionSampleViewModel).GUID,
            typeof(DimensionTextFormatViewModel).GUID
        ];

        private readonly bool isAngular;

        #endregion ISimpleComboBoxPropertyViewModel
    }

    /// <summary>
    /// Immutable pairing of a display name with a TDimensionUnit. SelectedItem matches items by
    /// Model alone, so Name plays no part in selection.
    /// </summary>
    internal class DimensionUnitsItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
    {
        public DimensionUnitsItemViewModel(string name, RT_PCB.TDimensionUnit model)
        {
            Name = name;
            Model = model;
        }

        public string Name { get; }

        public RT_PCB.TDimensionUnit Model { get; }
    }
}
