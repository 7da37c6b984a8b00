/*
 * Presents the selected components' source library reference as a single-line text property that
 * cannot be edited. Reads go through the base class against the selected data objects, and the
 * setter throws. Update raises one change notification that covers every property, so bound views
 * re-read the name, the value and the defined state together.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel.ReusableProperties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    [IsAlwaysReadOnly]
    internal class ComponentDesignItemIdViewModel : PropertyViewModelBase<PcbComponentDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;

        public ComponentDesignItemIdViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
        }

        public override void Update()
        {
            // An empty property name is the INotifyPropertyChanged convention for "all properties
            // changed", so this single call refreshes ValueString and ValueIsDefined.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            yield return ValueString;
        }

        public override string PropAutomationId => "ComponentDesignItemId";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.DesignItemId;

        public string ValueString
        {
            get => GetFromFirstObjectChecked(f => f.SourceLibReference);
            // Writing is rejected outright, and this view model has no other path that stores a
            // new reference.
            set => throw new NotSupportedException("Component Design Item Id cannot be set");
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(component => component.SourceLibReference);

        public bool IsMultiline => false;

        /// <summary>
        /// The read-only state follows only the shared lock flag.
        /// </summary>
        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;
    }
}
