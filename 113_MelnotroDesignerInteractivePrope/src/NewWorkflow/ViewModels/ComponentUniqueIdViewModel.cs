/*
 * Shows a component's unique identifier as a single-line text property, visible only while a
 * client option is switched on. Reading takes the value from the first selected component. Writing
 * pushes the new value to every selected component through the shared update strategy, then raises
 * change notifications for the value and its defined flag and notifies dependent properties.
 * Visibility is looked up in the client's internal options each time it is requested, so toggling
 * the option takes effect on the next check.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class ComponentUniqueIdViewModel
        : PropertyViewModelBase<PcbComponentDataObject>, ISimpleTextBoxPropertyViewModel
    {
        /// <summary>
        /// Key of the client option that controls whether this property is shown.
        /// </summary>
        private const string IsShowUniqueIdentityOptionName = "System.UI.IPP.ShowUniqueID";

        /// <summary>
        /// Fetched from the client on every access rather than cached in a field.
        /// </summary>
        private static RT_ClientServerInterface.IInternalOptions Manager
            => DXP.GlobalVars.Client.GetInternalOptions();

        private readonly IUpdateStrategy updateStrategy;

        public ComponentUniqueIdViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override void Update()
        {
            // An empty property name tells bindings that all properties changed, so every value is
            // read again.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            yield return ValueString;
        }

        public override string PropAutomationId => "ComponentUniqueId";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => [];

        public string Name => Resources.UniqueId;

        public string ValueString
        {
            // Only the first component's identifier is displayed, even when several are selected.
            get => GetFromFirstObjectChecked(component => component.UniqueId);
            set
            {
                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    component => component.UniqueId = value,
                    PropertyId,
                    "UniqueId",
                    suspendModify: false);

                // Notifications come after the update so that bindings read the value just
                // written.
                OnPropertyChanged(nameof(ValueString));
                OnPropertyChanged(nameof(ValueIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(component => component.UniqueId);

        public bool IsMultiline => false;

        protected override bool IsVisibleOverride()
        {
            // The existence check comes first, so a missing option hides the property instead of
            // being read.
            return Manager.OptionExists(IsShowUniqueIdentityOptionName)
                && Manager.ReadBoolean(IsShowUniqueIdentityOptionName);
        }
    }
}
