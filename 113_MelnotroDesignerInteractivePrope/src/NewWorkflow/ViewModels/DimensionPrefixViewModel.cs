/*
 * Exposes the text prefix of the selected PCB dimensions as a single-line text box. Reads come
 * from the first checked object. Writes go to every object through the shared update strategy.
 * Each write is followed by change notices for this property and for the text format and sample
 * view models listed as dependents. The row is hidden when the dimension unit is not reported as
 * defined, or when angular and non-angular dimensions are selected together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel.ReusableProperties;
using Resources = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DimensionPrefixViewModel : PropertyViewModelBase<PcbDimensionDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;

        private static readonly Guid[] DependentPropertyIds =
        {
            typeof(DimensionTextFormatViewModel).GUID,
            typeof(DimensionSampleViewModel).GUID
        };

        public DimensionPrefixViewModel(IReadOnlyList<PcbDimensionDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        #region ReusableViewModel

        protected override bool IsVisibleOverride()
        {
            // The row stays hidden unless GetIsPropertyValueDefined reports the dimension unit as
            // defined.
            if (GetIsPropertyValueDefined(dimension => dimension.GetDimensionUnit()))
            {
                // A selection of two linear dimensions and one angular one gives Any true but All
                // false, so the row is hidden. A selection that is all angular, or has no angular
                // dimension, stays visible.
                if (DataObjectsChecked.Any(dimension => dimension is PcbAngularDimensionDataObject))
                    return DataObjectsChecked.All(dimension => dimension is PcbAngularDimensionDataObject);
                return true;
            }
            return false;
        }

        #endregion

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            // Lets search match the prefix text itself, not only the label.
            yield return ValueString;
        }

        public override string PropAutomationId => "Prefix";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => DependentPropertyIds;

        public string Name => Resources.Dimension_Prefix;

        #region ISimpleTextViewModel

        public string ValueString
        {
            get => GetFromFirstObjectChecked(dimension => dimension.TextPrefix);
            set
            {
                // Writes the same prefix to every data object, unchecked ones included, tagged
                // with this property's id and the TextPrefix name.
                updateStrategy.ExecuteUpdate(
                                             DataObjectsUnchecked,
                                             dimension => dimension.TextPrefix = value,
                                             PropertyId,
                                             nameof(PcbDimensionDataObject.TextPrefix));

                // A write can turn a previously undefined value into a defined one, so
                // ValueIsDefined is refreshed together with ValueString.
                RaisePropertyChanged(nameof(ValueIsDefined));
                RaisePropertyChanged(nameof(ValueString));
                InvokeNotifyDependentProperties();
            }
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(dimension => dimension.TextPrefix);

        public bool IsMultiline => false;

        #endregion
    }
}
