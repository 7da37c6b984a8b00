/*
 * Presents the Mirrored flag of the selected document-path objects as a single checkbox. The
 * checkbox reads the first object's value, and a change goes through the shared update strategy to
 * every selected object. Afterwards the value, its defined state and the dependent location
 * property are raised again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DesignViewMirrorViewModel : PropertyViewModelBase<IDocumentPathDataObject>, ISimpleCheckBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;
        public DesignViewMirrorViewModel(IReadOnlyList<IDocumentPathDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            // The automation ID is "DesignViewMirror" only when every selected object is a
            // PcbDesignViewDataObject; a single object of another type in the selection gives
            // "Mirror".
            PropAutomationId = dataObjects.All(dataObject => dataObject is PcbDesignViewDataObject) ? "DesignViewMirror" : "Mirror";
        }
        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
        }

        public override string PropAutomationId { get; }

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => DependentPropertiesIdsStatic;

        public string Name => Resources.Mirrored;

        /// <summary>
        /// The setter updates the data objects, then notifies Value and ValueIsDefined, then the
        /// properties in DependentPropertiesIds, so LocationViewModel re-reads its values after a
        /// mirror change.
        /// </summary>
        public bool Value
        {
            get => GetFromFirstObjectChecked(d => d.Mirrored);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, designView => { designView.Mirrored = value; }, PropertyId, nameof(IDocumentPathDataObject.Mirrored), true);
                OnPropertyChanged(nameof(Value));
                OnPropertyChanged(nameof(ValueIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(designView => designView.Mirrored);

        private static readonly Guid[] DependentPropertiesIdsStatic = { typeof(LocationViewModel).GUID };
    }
}
