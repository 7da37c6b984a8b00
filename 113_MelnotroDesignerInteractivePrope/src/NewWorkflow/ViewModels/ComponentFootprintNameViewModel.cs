/*
 * Edits the footprint name (the Pattern field) of the selected components and adds a button that
 * opens a footprint chooser. Text edits and chooser results both go through the shared update
 * strategy for the whole selection, followed by the same change notifications. The button's
 * availability is cached in canChooseFootprint, which is recomputed in the constructor and in
 * Update, and the command reads that cached flag. The loader's IsInVault flag both hides the
 * button and makes the text read-only.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Models;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class ComponentFootprintNameViewModel : PropertyViewModelBase<PcbComponentDataObject>, ISimpleTextBoxWithBtnPropertyViewModel
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly PcbComponentDataLoader dataLoader;
        private readonly IUpdateStrategy updateStrategy;
        /// <summary>
        /// Cached result of SetupCanChooseFootprint. The command's can-execute check reads it, so
        /// it changes only when the constructor or Update recalculates it.
        /// </summary>
        private bool canChooseFootprint;

        public ComponentFootprintNameViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            dataLoader = propertiesSharedData.ComponentVaultDataLoader;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            // Computed before the command is built, so the first can-execute query sees a real
            // value.
            SetupCanChooseFootprint();
            // The can-execute lambda returns the cached field rather than querying the components
            // on each call.
            ActionCommand = new SimpleCommand(OnChooseFootprint, () => canChooseFootprint);
        }

        public override void Update()
        {
            // Recomputed before the broad notification, so the refreshed view sees the button
            // state for the current data.
            SetupCanChooseFootprint();
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            yield return ValueString;
        }

        public override string PropAutomationId => "ComponentFootprintName";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.FootprintName;

        public string ValueString
        {
            get => GetFromFirstObjectChecked(f => f.Pattern);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                    component => component.Pattern = value,
                    PropertyId,
                    nameof(PcbComponentDataObject.Pattern));
                OnPropertyChanged(nameof(ValueString));
                OnPropertyChanged(nameof(ValueIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(component => component.Pattern);

        protected override bool IsReadOnlyOverride()
        {
            return propertiesSharedData.IsLockPrimitive || dataLoader.IsInVault;
        }

        public ICommand ActionCommand { get; }

        /// <summary>
        /// The button is shown only outside the vault, the same condition under which
        /// IsReadOnlyOverride leaves the text editable, lock aside.
        /// </summary>
        public bool IsBtnVisible => !dataLoader.IsInVault;

        private void SetupCanChooseFootprint()
        {
            // Enumerable.All is true for an empty selection. With two components where only one
            // allows choosing, the result is false.
            canChooseFootprint = DataObjectsUnchecked.All(component => component.CanChooseFootprint);
        }

        private void OnChooseFootprint()
        {
            // The chooser runs once, on the first selected component, and its single result is
            // later applied to every selected component.
            FootprintSelectionResult choosingResult = FirstObjectUnchecked.ChooseFootprint();
            if (!choosingResult.IsSuccess)
            {
                // An unsuccessful choice leaves the data unchanged and raises no notifications.
                return;
            }

            // Unlike the text setter, no data field name is passed, since ChangeComponentFootprint
            // applies the whole selection result rather than assigning one member.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                component => component.ChangeComponentFootprint(choosingResult),
                PropertyId);
            // Notifications follow the same order as the text setter: value, defined state, then
            // dependents.
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }
    }
}
