/*
 * Shows the dimension sample text as a single-line text box that cannot be edited. It uses the
 * same visibility rule as the prefix. The value is read from the first checked object and is never
 * written. Other view models, including prefix and precision, list this type's GUID as a
 * dependent, which is how it gets refreshed.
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
    [IsAlwaysReadOnly]
    internal class DimensionSampleViewModel : PropertyViewModelBase<PcbDimensionDataObject>, ISimpleTextBoxPropertyViewModel
    {
        /// <summary>
        /// The whole shared data object is kept, not only the update strategy, because the sample
        /// is never written and only the lock flag is read.
        /// </summary>
        private readonly PcbPropertiesSharedData propertiesSharedData;

        /// <summary>
        /// Empty, because the sample has no dependents of its own.
        /// </summary>
        private static readonly Guid[] DependentPropertyIds = {};

        public DimensionSampleViewModel(IReadOnlyList<PcbDimensionDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
        }

        #region ReusableViewModel

        protected override bool IsVisibleOverride()
        {
            if (GetIsPropertyValueDefined(dimension => dimension.GetDimensionUnit()))
            {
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
            // Lets search match the sample text itself.
            yield return ValueString;
        }

        public override string PropAutomationId => "Sample";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => DependentPropertyIds;

        public string Name => Resources.Dimension_Sample;

        #region ISimpleTextViewModel

        public string ValueString
        {
            get => GetFromFirstObjectChecked(dimension => dimension.Sample);
            // Bindings must not write this value, because an assignment throws instead of being
            // ignored.
            set => throw new NotSupportedException("Sample property is read only");
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(dimension => dimension.Sample);

        public bool IsMultiline => false;

        protected override bool IsReadOnlyOverride()
        {
            // The read-only state follows the shared IsLockPrimitive flag, read each time this
            // override is called.
            return propertiesSharedData.IsLockPrimitive;
        }

        #endregion
    }
}
