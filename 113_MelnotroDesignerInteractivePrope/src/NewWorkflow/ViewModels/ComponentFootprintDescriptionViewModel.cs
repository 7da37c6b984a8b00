/*
 * Edits the footprint description of the selected components in a multi-line text box. Values are
 * read from the data objects and written through the shared update strategy for the whole
 * selection. The shared component data loader takes no part in reading or writing. It only makes
 * the field read-only when it reports the component as in the vault, and the shared lock flag does
 * the same. Update refreshes all bindings at once.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class ComponentFootprintDescriptionViewModel : PropertyViewModelBase<PcbComponentDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly PcbComponentDataLoader dataLoader;
        private readonly IUpdateStrategy updateStrategy;

        public ComponentFootprintDescriptionViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            // Kept only for its IsInVault flag, which IsReadOnlyOverride consults.
            dataLoader = propertiesSharedData.ComponentVaultDataLoader;
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            yield return ValueString;
        }

        public override string PropAutomationId => "ComponentFootprintDescription";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.Description;

        public string ValueString
        {
            get => GetFromFirstObjectChecked(f => f.FootprintDescription);
            set
            {
                // Every selected component is passed, so one edit is applied through the strategy
                // to the whole selection.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                    component => component.FootprintDescription = value,
                    PropertyId,
                    nameof(PcbComponentDataObject.FootprintDescription));
                // After the write, both the text and its defined state are re-announced, then
                // dependents.
                OnPropertyChanged(nameof(ValueString));
                OnPropertyChanged(nameof(ValueIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(component => component.FootprintDescription);

        /// <summary>
        /// Unlike the id and source properties in this folder, this property asks the view for a
        /// multi-line editor.
        /// </summary>
        public bool IsMultiline => true;

        protected override bool IsReadOnlyOverride()
        {
            // Either condition alone makes it read-only. For example, an unlocked component whose
            // loader reports IsInVault is still not editable.
            return propertiesSharedData.IsLockPrimitive || dataLoader.IsInVault;
        }
    }
}
