/*
 * Lets the user pick a pad's daisy-chain electrical role (load, terminator or source) from a combo
 * box. The choice is written to every selected pad through the shared update strategy. The
 * selected item is rebuilt from the first pad whenever the view model is created or refreshed, and
 * it is cleared when the pads' value is not defined. Editing is blocked while the shared data
 * reports locked primitives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ElectricalType;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using TDaisyChainStyle = RT_PCB.TDaisyChainStyle;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class ElectricalTypeViewModel : PropertyViewModelBase<PcbPadDataObject>, ISimpleComboBoxPropertyViewModel
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;
        private ISimpleComboBoxItemPropertyViewModel selectedItem;

        /// <summary>
        /// One static list serves every instance, so the combo box always offers the same three
        /// item objects, and the setter can compare selections by reference.
        /// </summary>
        private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStatic =
            new List<ISimpleComboBoxItemPropertyViewModel>()
            {
                new ElectricalTypeItemViewModel(TDaisyChainStyle.C_DCLoad, "Load"),
                new ElectricalTypeItemViewModel(TDaisyChainStyle.C_DCTerminator, "Terminator"),
                new ElectricalTypeItemViewModel(TDaisyChainStyle.C_DCSource, "Source")
            };

        public ElectricalTypeViewModel(IReadOnlyList<PcbPadDataObject> dataObjects,
            PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            SetupSelectedItem();
        }

        public override string PropAutomationId => nameof(ElectricalType);

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void Update()
        {
            SetupSelectedItem();
            OnPropertyChanged(String.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        public string Name => Resources.ElectricalType;

        public IList<ISimpleComboBoxItemPropertyViewModel> Items => ItemsStatic;

        public ISimpleComboBoxItemPropertyViewModel SelectedItem
        {
            get => selectedItem;
            set
            {
                // Null and a re-selection of the current item are ignored, so rebinding writes
                // nothing to the pads.
                if (value == null || ReferenceEquals(value, selectedItem))
                {
                    return;
                }

                selectedItem = value;
                // The cast requires each item to be an ElectricalTypeItemViewModel, which holds
                // for the static list above.
                TDaisyChainStyle newValue = ((ElectricalTypeItemViewModel)selectedItem).ChainStyle;

                // The lambda applies the same style to every pad. The property id, the member name
                // and suspendModify: true are passed on to the update strategy.
                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    p => p.DaisyChainStyle = newValue,
                    PropertyId,
                    nameof(PcbPadDataObject.DaisyChainStyle),
                    suspendModify: true
                );

                // The defined flag is raised as well, because writing one style to all pads can
                // turn a mixed selection into a defined one.
                OnPropertyChanged(nameof(SelectedItem));
                OnPropertyChanged(nameof(SelectedItemIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool SelectedItemIsDefined => GetIsPropertyValueDefined(p => p.DaisyChainStyle);

        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

        private void SetupSelectedItem()
        {
            if (!SelectedItemIsDefined)
            {
                // The field is set directly rather than through the setter, so syncing from the
                // model never writes back to the pads.
                selectedItem = null;
                return;
            }

            // First throws if the first pad's style matches none of the three items, so the pads
            // must carry one of these styles. For example, a first pad with C_DCSource selects the
            // third item.
            selectedItem = Items.Cast<ElectricalTypeItemViewModel>().First(i => i.ChainStyle == FirstObjectUnchecked.DaisyChainStyle);
        }
    }
}
