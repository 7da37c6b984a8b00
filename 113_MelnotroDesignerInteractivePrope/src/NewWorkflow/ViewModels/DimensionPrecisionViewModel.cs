/*
 * Presents the text precision of the selected PCB dimensions as a combo box with seven fixed
 * choices, from 0 to 6 decimal places. The getter maps the first checked object's TextPrecision
 * onto one of the shared items. The setter writes the chosen item's Model to every data object
 * through the update strategy. It then raises change notices for itself and for the suffix,
 * prefix, sample and text format view models listed as dependents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Dimension;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel.ReusableProperties;
using Resources = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DimensionPrecisionViewModel : PropertyViewModelBase<PcbDimensionDataObject>, ISimpleComboBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;
        /// <summary>
        /// Built once and shared by every instance. GetPrecisions(0, 6) includes both ends, so the
        /// list holds seven items with Model values 0 through 6.
        /// </summary>
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStatic = new List<ISimpleComboBoxItemPropertyViewModel>(GetPrecisions(0, 6));

        private static readonly Guid[] DependentPropertyIds = { typeof(DimensionSuffixViewModel).GUID, typeof(DimensionPrefixViewModel).GUID, typeof(DimensionSampleViewModel).GUID,
            typeof(DimensionTextFormatViewModel).GUID};

        public DimensionPrecisionViewModel(IReadOnlyList<PcbDimensionDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override void Update()
        {
            // An empty property name signals that every bound property may have changed.
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
        }

        public override string PropAutomationId => "ValuePrecision";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => DependentPropertyIds;

        public string Name => Resources.DimensionUnits_ValuePrecision;

        public IList<ISimpleComboBoxItemPropertyViewModel> Items => ItemsStatic;

        public ISimpleComboBoxItemPropertyViewModel SelectedItem
        {
            get
            {
                // Returns null when GetIsPropertyValueDefined reports no defined precision, which
                // leaves the combo box without a selection.
                if(!SelectedItemIsDefined)
                    return null;
                // FirstOrDefault also yields null when the stored precision lies outside 0 to 6,
                // because no item matches it.
                return Items.Cast<DimensionPrecisionItemViewModel>().FirstOrDefault(item => item.Model == GetFromFirstObjectChecked(dimension => dimension.TextPrecision));
            }
            set
            {
                // The value must be a DimensionPrecisionItemViewModel, since it is cast before its
                // Model is assigned to each object's TextPrecision.
                updateStrategy.ExecuteUpdate(
                                             DataObjectsUnchecked,
                                             dimension => dimension.TextPrecision = ((DimensionPrecisionItemViewModel) value).Model,
                                             PropertyId,
                                             "TextPrecision");

                RaisePropertyChanged(nameof(SelectedItem));
                RaisePropertyChanged(nameof(SelectedItemIsDefined));
                // Notifies the view models whose type GUIDs are in DependentPropertyIds.
                InvokeNotifyDependentProperties();
            }
        }

        public bool SelectedItemIsDefined => GetIsPropertyValueDefined(dimension => dimension.TextPrecision);

        private static IEnumerable<DimensionPrecisionItemViewModel> GetPrecisions(int from, int to)
        {
            for(var i = from; i <= to; i++)
            {
                var postFix = string.Empty;
                if(i == 0)
                {
                    // Zero places gets the plain label "1", because the label scheme below needs
                    // at least one padding zero.
                    yield return new DimensionPrecisionItemViewModel("1", i);
                    continue;
                }

                if(i >= 1)
                    postFix = postFix.PadLeft(i, '0');

                // For i = 1, postFix is "0" and prefix is "0.", so the label is "0.1 (1/10)". For
                // i = 3, postFix is "000", prefix is "0.00" and the label is "0.001 (1/1000)".
                var prefix = postFix.Length == 0 ? string.Empty : $"0.{postFix.Substring(1, postFix.Length - 1)}";
                yield return new DimensionPrecisionItemViewModel($"{prefix}1 (1/1{postFix})", i);
            }
        }
    }
}
