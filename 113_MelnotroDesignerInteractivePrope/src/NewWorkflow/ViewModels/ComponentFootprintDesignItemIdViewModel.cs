/*
 * Shows a footprint design item id taken from the shared component data loader rather than from
 * the component data objects. The loader may still be fetching when the view model is built, so
 * the constructor listens for LoadingEnded once and refreshes every binding when the data arrives.
 * The property is visible only when the loader reports the component as in the vault. The setter
 * always throws, and IsReadOnlyOverride follows the shared lock flag.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel.ReusableProperties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    [IsAlwaysReadOnly]
    internal class ComponentFootprintDesignItemIdViewModel : PropertyViewModelBase<PcbComponentDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly PcbComponentDataLoader dataLoader;

        public ComponentFootprintDesignItemIdViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            dataLoader = propertiesSharedData.ComponentVaultDataLoader;
            // The handler is attached only while a load is in progress. If loading has already
            // finished, the loader's values can be read now and nothing needs to be subscribed.
            if (dataLoader.IsLoading)
            {
                dataLoader.LoadingEnded += OnLoadingEnded;
            }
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

        public override string PropAutomationId => "ComponentFootprintDesignItemId";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.DesignItemId;

        public string ValueString
        {
            // One value for the whole selection, read from the loader's RevisionHrid, not per
            // component.
            get => dataLoader.RevisionHrid;
            set => throw new NotSupportedException("Component Footprint Design Item Id cannot be set");
        }

        /// <summary>
        /// The defined state likewise comes from the loader, not from GetIsPropertyValueDefined
        /// over the data objects.
        /// </summary>
        public bool ValueIsDefined => dataLoader.DataIsDefined;

        public bool IsMultiline => false;

        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

        /// <summary>
        /// Unlike the other properties here, visibility is overridden, so outside the vault this
        /// row is hidden instead of being shown empty.
        /// </summary>
        protected override bool IsVisibleOverride() => dataLoader.IsInVault;

        private void OnLoadingEnded(object sender, EventArgs e)
        {
            Update();
            // Detaches right after the refresh, so one finished load triggers one Update and the
            // loader no longer holds this view model through the handler.
            dataLoader.LoadingEnded -= OnLoadingEnded;
        }
    }
}
