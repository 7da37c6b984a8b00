/*
 * Shows where a component's footprint comes from, switching meaning on the loader's IsInVault
 * flag. In the vault, the label, the value and the defined state all come from the loader.
 * Otherwise they come from the SourceFootprintLibrary field of the selected components. Writes set
 * that library field for the whole selection through the shared update strategy and then raise
 * notifications. The property is read-only in vault mode or when the shared lock flag is set.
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
    internal class ComponentFootprintSourceViewModel : PropertyViewModelBase<PcbComponentDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly PcbComponentDataLoader dataLoader;
        private readonly IUpdateStrategy updateStrategy;

        public ComponentFootprintSourceViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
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

        public override string PropAutomationId => "ComponentFootprintSource";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        /// <summary>
        /// The label tracks the same flag as the value, so the row reads as Source with a vault id
        /// or as Library with a library name.
        /// </summary>
        public string Name => dataLoader.IsInVault ? Resources.Source : Resources.Library;

        public string ValueString
        {
            // For example, when IsInVault is true this returns the loader's VaultHrid for the
            // whole selection. When it is false, the library name is read from the data objects.
            get => dataLoader.IsInVault ? dataLoader.VaultHrid : GetFromFirstObjectChecked(f => f.SourceFootprintLibrary);
            set
            {
                // The setter always writes the library field. In vault mode, IsReadOnlyOverride
                // below reports the row as read-only.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                    component => component.SourceFootprintLibrary = value,
                    PropertyId,
                    nameof(PcbComponentDataObject.SourceFootprintLibrary));
                OnPropertyChanged(nameof(ValueString));
                OnPropertyChanged(nameof(ValueIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// The defined check follows the same switch as ValueString, so the value and its defined
        /// state always describe the same source.
        /// </summary>
        public bool ValueIsDefined => dataLoader.IsInVault ? dataLoader.VaultIsDefined : GetIsPropertyValueDefined(component => component.SourceFootprintLibrary);

        public bool IsMultiline => false;

        protected override bool IsReadOnlyOverride()
        {
            // Either flag alone makes the row read-only, matching the description and footprint
            // name properties.
            return propertiesSharedData.IsLockPrimitive || dataLoader.IsInVault;
        }
    }
}
