/*
 * Edits the name of selected named objects, labelled "Designator" when every selected item is a
 * pad and "Name" otherwise. Setting the text writes the value to all objects through the shared
 * update strategy, and polygon pours also get automatic naming switched on when the new value is
 * null or empty. The button runs OnSmartEdit, which passes the current value and the distinct
 * documents of the selection to the first object's SetSpecialStringForSelectedObject. The property
 * is read-only when primitives are locked by their component, or locked by a reuse block while a
 * polygon pour is selected.
 */
using System.Windows.Input;

using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DesignatorViewModel
        : PropertyViewModelBase<INamedObject>, ISimpleTextBoxWithBtnPropertyViewModel
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;
        /// <summary>
        /// Protected, so derived classes that override ValueString can reuse the same strategy.
        /// </summary>
        protected readonly IUpdateStrategy updateStrategy;

        public DesignatorViewModel(IReadOnlyList<INamedObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            ActionCommand = new SimpleCommand(OnSmartEdit);
        }

        /// <summary>
        /// All returns true on an empty selection, so the pad labels are used in that case.
        /// </summary>
        private bool IsAllPads => DataObjectsChecked.All(primitive => primitive is PcbPadDataObject);

        public string Name => IsAllPads ? Resources.Designator : Resources.Name;

        public override string PropAutomationId => IsAllPads ? "PadDesignator" : "Name";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        /// <summary>
        /// The button appears only for multiple selections, and never while any board region is
        /// selected.
        /// </summary>
        public bool IsBtnVisible => IsMultiselect && DataObjectsChecked.All(primitive => primitive is not PcbBoardRegionDataObject);

        public bool ValueIsDefined => GetIsPropertyValueDefined(p => p.Name);

        public virtual string ValueString
        {
            get => GetFromFirstObjectChecked(f => f.Name);
            set
            {
                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    p =>
                    {
                        // A pour given an empty value, for example "", gets AutoGenerateName true
                        // before its Name is set to "".
                        if (p is PcbPolygonPourDataObject polygonPour)
                        {
                            polygonPour.AutoGenerateName = string.IsNullOrEmpty(value);
                        }

                        p.Name = value;
                    },
                    PropertyId,
                    "Name");

                OnPropertyChanged(nameof(ValueString));
                OnPropertyChanged(nameof(ValueIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public ICommand ActionCommand { get; }

        public override Guid[] DependentPropertiesIds => [];

        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        protected override bool IsReadOnlyOverride()
        {
            // A reuse-block lock alone blocks editing only when a polygon pour is selected; a
            // selection of pads under the same lock stays editable.
            return propertiesSharedData.IsLockPrimitiveByComponent
                || (propertiesSharedData.IsLockPrimitiveByReuseBlock && DataObjectsChecked.Any(prim => prim is PcbPolygonPourDataObject));
        }

        private void OnSmartEdit()
        {
            // Null documents are dropped and duplicates removed, so three pads on one document
            // yield a single entry.
            var documents = DataObjectsUnchecked
                .Select(@object => @object.GetObjectDocument())
                .Where(document => document != null)
                .Distinct()
                .ToArray();

            // Only the first object is called, but it receives the documents of the whole
            // selection.
            FirstObjectUnchecked.SetSpecialStringForSelectedObject(
                ValueString, xPCBTypes.TPrimitiveAttribute.eDesignatorKind, documents);

            // Refreshes the value, its defined flag and any dependents after the edit, the same
            // way the setter does.
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            yield return ValueString;
        }
    }
}
