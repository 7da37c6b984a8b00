/*
 * Presents the pad/via template choices for the selected objects as a sorted combo box. Both the
 * list and the current selection come from one representative object, which is a pad if any is
 * present. Choosing a template applies it to every object through the shared update strategy, then
 * notifies dependent stack, visualizer, layer and via-fencing properties. The list is read-only
 * when primitives are locked, or in routing mode when via templates are turned off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Template;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class TemplateViewModel : PropertyViewModelBase<ITemplateDataObject>, ISimpleComboBoxPropertyViewModel
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;
        /// <summary>
        /// The representative object that supplies the template list and selection. It is chosen
        /// once, in the constructor.
        /// </summary>
        private ITemplateDataObject firstDataObject;
        private readonly ObservableCollectionEx<ISimpleComboBoxItemPropertyViewModel> observableItems = new ObservableCollectionEx<ISimpleComboBoxItemPropertyViewModel>();
        protected readonly IUpdateStrategy updateStrategy;
        private static readonly Guid[] DependentPropertyIds = { typeof(PadViaStackViewModel).GUID, typeof(PadViaVisualizerViewModel).GUID, typeof(LayerViewModel).GUID, typeof(ViaFencingStitchingParametersViewModel).GUID };
        private ISimpleComboBoxItemPropertyViewModel selectedItem;

        public TemplateViewModel(IReadOnlyList<ITemplateDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            // This must run first, because SetupItems and SetupSelectedItem both read
            // firstDataObject.
            SetUpFirstDataObjectToUse();
            SetupItems();
            SetupSelectedItem();
        }

        public override string PropAutomationId => "Template";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
            // Each item holds its own data object and is released individually. The cast holds
            // because SetupItems only adds TemplateItemViewModel.
            foreach (var item in Items.Cast<TemplateItemViewModel>())
            {
                item.ReleaseDataObject();
            }
        }

        public override Guid[] DependentPropertiesIds => DependentPropertyIds;

        public override void Update()
        {
            // The item list is rebuilt before the selection is matched, since matching searches
            // Items. firstDataObject is not re-chosen here.
            SetupItems();
            SetupSelectedItem();
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        public string Name => IsRouting ? Resources.ViaTemplate : Resources.Template;

        /// <summary>
        /// Only the first object's type decides routing mode. With no objects, this is false.
        /// </summary>
        private bool IsRouting => DataObjectsChecked.FirstOrDefault() is BasePcbRoutingInteractiveProcessDataObject;

        public IList<ISimpleComboBoxItemPropertyViewModel> Items => observableItems;

        public ISimpleComboBoxItemPropertyViewModel SelectedItem
        {
            get => selectedItem;
            set
            {
                if (value == null || ReferenceEquals(value, selectedItem))
                {
                    return;
                }

                selectedItem = value;
                var selectedTemplate = ((TemplateItemViewModel)selectedItem).Template;
                // The template is captured in a local before the update runs. The change is
                // labelled ViaTemplate in routing mode and PadViaTemplate otherwise.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.SetTemplate(selectedTemplate), PropertyId, IsRouting ? "ViaTemplate" : "PadViaTemplate");
                OnPropertyChanged(nameof(SelectedItem));
                OnPropertyChanged(nameof(SelectedItemIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// Compares full template IDs. An object without a template contributes null.
        /// </summary>
        public bool SelectedItemIsDefined => GetIsPropertyValueDefined(primitive => primitive.GetTemplate()?.GetFullTemplateID());

        protected override bool IsReadOnlyOverride()
        {
            // Locked primitives are always read-only. When unlocked, routing mode depends only on
            // the first object's UseViaTemplates flag, and everything else is editable.
            if(!propertiesSharedData.IsLockPrimitive)
            {
                if (IsRouting)
                {
                    return !GetFromFirstObjectChecked(r => ((BasePcbRoutingInteractiveProcessDataObject)r).UseViaTemplates);
                }

                return false;
            }
            
            return true;
        }

        private void SetupItems()
        {
            // The representative object's templates, filtered by its own template filter, replace
            // the list with change events suppressed, and are then sorted by Name.
            observableItems.ReplaceAllSuppressChangeEvents(firstDataObject.EnumeratePadViaTemplates(firstDataObject.GetTemplateFilter()).Select(t => new TemplateItemViewModel(t)));
            observableItems.Sort(t => t.Name);
        }

        private void SetupSelectedItem()
        {
            var selectedTemplate = firstDataObject.GetTemplate();
            // Nothing is selected when the representative object has no template or when the
            // selection's template IDs are not defined.
            if (selectedTemplate == null || !SelectedItemIsDefined)
            {
                selectedItem = null;
                return;
            }

            var selectedTemplateId = selectedTemplate.GetFullTemplateID();
            // Matching is by full template ID. A template missing from the enumerated list leaves
            // the selection null.
            selectedItem = Items.Cast<TemplateItemViewModel>().FirstOrDefault(i => i.Id == selectedTemplateId);
        }

        private void SetUpFirstDataObjectToUse()
        {
            // A pad is preferred so that its template list and selection are used. Otherwise the
            // first object is used, and First throws if the list is empty.
            firstDataObject = DataObjectsUnchecked.FirstOrDefault(p => p is PcbPadDataObject) ?? DataObjectsUnchecked.First();
        }
    }
}
