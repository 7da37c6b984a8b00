/*
 * Exposes the mirror flag of the selected PCB texts as a check-box property. The getter reads the
 * first checked object. The setter writes the one chosen value to every unchecked data object
 * through the shared update strategy and then notifies the view and dependent properties. It is
 * read-only when the shared data reports a locked primitive, and search matches only its display
 * name.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class TextMirrorViewModel : PropertyViewModelBase<PcbTextDataObject>, ISimpleCheckBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly PcbPropertiesSharedData propertiesSharedData;

        public TextMirrorViewModel(IReadOnlyList<PcbTextDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.propertiesSharedData = propertiesSharedData;
        }

        public override string PropAutomationId => nameof(RT_PCB.IPCB_Text.Mirror);

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void Update()
        {
            // An empty name asks bindings to refresh every property after an outside change.
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
        }

        #region Public Interface
        public string Name => Resources.Text_Mirror;

        protected override bool IsReadOnlyOverride()
        {
            return propertiesSharedData.IsLockPrimitive;
        }

        public bool Value
        {
            get => GetFromFirstObjectChecked(f => f.Mirror);
            set
            {
                // The update is tagged with this view model's PropertyId and the Mirror member
                // name. Notifications are raised only after it has run, so bindings read the new
                // value.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => { text.Mirror = value; }, PropertyId, nameof(RT_PCB.IPCB_Text.Mirror));
                RaisePropertyChanged(nameof(Value));
                // Re-raised because writing one value to all objects can turn a mixed selection
                // into a defined one.
                RaisePropertyChanged(nameof(ValueIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(text => text.Mirror);
        #endregion
    }
}
