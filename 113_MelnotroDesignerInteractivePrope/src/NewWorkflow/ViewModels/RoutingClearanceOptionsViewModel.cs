/*
 * Exposes two clearance display switches of the routing data objects as bindable booleans. Getters
 * read through GetFromFirstObjectChecked. Setters hand the value and all data objects to the
 * shared update strategy and then raise change notifications. Changing the clearance bounds
 * setting also refreshes the reduce-area option and its enabled state, since that state derives
 * from the bounds setting.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using System;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RoutingClearanceOptionsViewModel : PropertyViewModelBase<IRoutingClearanceOptionsDataObject>
    {
        #region fields

        private readonly IUpdateStrategy updateStrategy;

        #endregion fields

        #region ctor

        public RoutingClearanceOptionsViewModel(
            IReadOnlyList<IRoutingClearanceOptionsDataObject> dataObjects,
            PcbPropertiesSharedData propertiesSharedData
            )
            : base(dataObjects)
        {
            this.updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        #endregion ctor

        #region IPropertyViewModel

        public override string PropAutomationId
        {
            get { return "RoutingClearanceOptions"; }
        }

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds
        {
            get { return Array.Empty<Guid>(); }
        }

        #endregion IPropertyViewModel

        #region public methods

        public override void Update()
        {
            // Raises change for every property at once, since the getters read straight from the
            // data objects and this class caches no values.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // The shortcut text and both option labels let a search find this property by any of
            // them.
            yield return Resources.Shortcut_ClearanceBoundaries;

            yield return Resources.DisplayClearanceBoundaries;
            yield return Resources.ReduceClearanceDisplayArea;
        }

        #endregion public methods

        #region properties

        public bool DisplayClearanceBounds
        {
            get => GetFromFirstObjectChecked(r => r.DisplayClearanceBounds);

            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.DisplayClearanceBounds = value, PropertyId, nameof(DisplayClearanceBounds), true);

                // Besides its own change, the two reduce-area properties are raised because
                // IsReduceClearanceDisplayAreaEnabled reads DisplayClearanceBounds.
                OnPropertyChanged(nameof(DisplayClearanceBounds));
                OnPropertyChanged(nameof(ReduceClearanceDisplayArea));
                OnPropertyChanged(nameof(IsReduceClearanceDisplayAreaEnabled));
            }
        }

        public bool ReduceClearanceDisplayArea
        {
            get => GetFromFirstObjectChecked(r => r.ReduceClearanceDisplayArea);

            set
            {
                // Unlike the bounds setter, only this property's change is raised, since no other
                // property here reads it.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.ReduceClearanceDisplayArea = value, PropertyId, nameof(ReduceClearanceDisplayArea), true);

                OnPropertyChanged(nameof(ReduceClearanceDisplayArea));
            }
        }

        /// <summary>
        /// Change is raised by the DisplayClearanceBounds setter and by Update, which raises change
        /// for every property.
        /// </summary>
        public bool IsReduceClearanceDisplayAreaEnabled => DisplayClearanceBounds;

        #endregion properties
    }
}
