/*
 * Drives a three-choice combo box for the differential-pair gap mode of routing data objects. The
 * selection comes from the first data object's GapMode when the base reports the value as defined,
 * and is set to null otherwise. Update repeats that step and then signals that every property
 * changed. Assigning SelectedItem sends the chosen mode through the shared update strategy, then
 * raises notifications for the selection, its defined flag and dependent properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.RoutingDiffPairGap;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RoutingDiffPairGapViewModel : PropertyViewModelBase<PcbDiffPairRoutingInteractiveProcessDataObject>,
                                                 ISimpleComboBoxWithShortcutPropertyViewModel
    {
        /// <summary>
        /// Every instance shares this list, in Min, Preferred, Max order. SetupSelectedItem always
        /// picks one of these same objects, so SelectedItem can be compared by reference.
        /// </summary>
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStatic
            = new List<ISimpleComboBoxItemPropertyViewModel>
            {
                new RoutingDiffPairGapItemViewModel(RT_PCB.TRoutingDiffPairGapMode.DifferentialPairGapMode_Min, Resources.RoutingDiffPairGap_Min),
                new RoutingDiffPairGapItemViewModel(RT_PCB.TRoutingDiffPairGapMode.DifferentialPairGapMode_Pref, Resources.RoutingDiffPairGap_Preferred),
                new RoutingDiffPairGapItemViewModel(RT_PCB.TRoutingDiffPairGapMode.DifferentialPairGapMode_Max, Resources.RoutingDiffPairGap_Max)
            };

        private readonly PcbPropertiesSharedData propertiesSharedData;

        private readonly IUpdateStrategy updateStrategy;
        private ISimpleComboBoxItemPropertyViewModel selectedItem;

        public RoutingDiffPairGapViewModel(IReadOnlyList<PcbDiffPairRoutingInteractiveProcessDataObject> dataObjects,
                                           PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            this.updateStrategy = propertiesSharedData.UpdateStrategy;

            // Runs once here so the combo box shows the current mode before any Update call.
            SetupSelectedItem();
        }

    #region PropertyViewModelBase Implementation

        public override string PropAutomationId => @"RoutingDiffPairGapMode";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void Update()
        {
            SetupSelectedItem();
            // An empty property name tells WPF bindings that all properties changed, so
            // SelectedItem and SelectedItemIsDefined are read again.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
            => SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings(this);

    #endregion

    #region ISimpleComboBoxPropertyViewModel Implementation

        public string Name => Resources.DiffPairGap;

        public IList<ISimpleComboBoxItemPropertyViewModel> Items => ItemsStatic;

        public ISimpleComboBoxItemPropertyViewModel SelectedItem
        {
            get => selectedItem;
            set
            {
                // Null and a re-selection of the current entry are ignored, so no update is issued
                // for them.
                if (value is null || ReferenceEquals(value, selectedItem))
                {
                    return;
                }

                selectedItem = value;

                // Every entry of Items is a RoutingDiffPairGapItemViewModel, so the cast yields
                // the entry's gap mode.
                RT_PCB.TRoutingDiffPairGapMode newValue = ((RoutingDiffPairGapItemViewModel) this.selectedItem).GapMode;
                // The lambda is not applied here. It goes to the update strategy together with
                // PropertyId and the GapMode property name.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                             _ => _.GapMode = newValue,
                                             PropertyId,
                                             nameof(PcbDiffPairRoutingInteractiveProcessDataObject.GapMode));

                OnPropertyChanged(nameof(SelectedItem));
                OnPropertyChanged(nameof(this.SelectedItemIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool SelectedItemIsDefined =>
            GetIsPropertyValueDefined<RT_PCB.TRoutingDiffPairGapMode>(p => p.GapMode);

    #endregion

        /// <summary>
        /// The property is read-only whenever the shared data reports IsLockPrimitive.
        /// </summary>
        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

        private void SetupSelectedItem()
        {
            if (!SelectedItemIsDefined)
            {
                selectedItem = null;
                return;
            }

            // Matches by GapMode. For example, with the first object at
            // DifferentialPairGapMode_Pref, the second entry (Preferred) is chosen. First throws
            // if the mode matches no entry.
            selectedItem = Items.Cast<RoutingDiffPairGapItemViewModel>()
                                .First(i => i.GapMode == FirstObjectUnchecked.GapMode);
        }

    #region ISimpleComboBoxWithShortcutPropertyViewModel Implementation

        public string Shortcut => Resources.Shortcut_DiffPairGap;
        
    #endregion
    }
}
