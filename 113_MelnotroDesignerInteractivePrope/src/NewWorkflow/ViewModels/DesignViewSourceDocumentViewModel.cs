/*
 * Shows and edits the document path of the selected design views or board-array objects as a text
 * box with a browse button. The path is read from the first object and written to all of them
 * through the shared update strategy. After each write, the layers and board array view models
 * listed in DependentPropertyIds are told to refresh. The browse button opens a file dialog and
 * passes the chosen file through the same setter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DesignViewSourceDocumentViewModel : PropertyViewModelBase<IDocumentPathDataObject>, ISimpleTextBoxWithBtnPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;
        public DesignViewSourceDocumentViewModel(IReadOnlyList<IDocumentPathDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            ActionCommand = new SimpleCommand(OnSpecifyDocument);
            // The two checks differ: a selection holding one PcbDesignViewDataObject and one other
            // object fails All and gets "Document" as its automation ID, but passes Any and gets
            // Resources.Document as its label.
            PropAutomationId = dataObjects.All(dataObject => dataObject is PcbDesignViewDataObject) ? "DesignViewSourceDocument" : "Document";
            Name = dataObjects.Any(dataObject => dataObject is PcbDesignViewDataObject) ? Resources.Document : Resources.EmbeddedBoardArray_PcbDocument;
        }

        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleTextBoxWithBtnPropertyViewModelHelper.GetSearchableStrings(this);
        }

        public override string PropAutomationId { get; }

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => DependentPropertyIds;

        /// <summary>
        /// After a path change, the layer list and both board array properties are named here so
        /// that they re-read data from the new document.
        /// </summary>
        private static readonly Guid[] DependentPropertyIds = { typeof(DesignViewLayersViewModel).GUID, typeof(BoardArrayArrangeViewModel).GUID, typeof(BoardArrayParametersViewModel).GUID };

        public string Name { get; }
        /// <summary>
        /// The setter writes the path to every object, raises its own properties, and then notifies
        /// the dependents listed above, in that order.
        /// </summary>
        public string ValueString
        {
            get => GetFromFirstObjectChecked(designView => designView.DocumentPath);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, designView => { designView.DocumentPath = value; }, PropertyId, nameof(IDocumentPathDataObject.DocumentPath), true);
                OnPropertyChanged(nameof(ValueString));
                OnPropertyChanged(nameof(ValueIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(designView => designView.DocumentPath);

        /// <summary>
        /// Read-only when any selected PCB design view takes its source from something other than
        /// SpecifyDocument; objects of other types never make the property read-only.
        /// </summary>
        protected override bool IsReadOnlyOverride()
        {
            return DataObjectsChecked.Any(designView => designView is PcbDesignViewDataObject pcbDesignView && pcbDesignView.Source != PcbDesignViewSource.SpecifyDocument);
        }

        public ICommand ActionCommand { get; }

        /// <summary>
        /// Offers PCBDoc files first, with an all-files fallback, and restores the working
        /// directory after the dialog closes. Only OK assigns the path, so a cancelled dialog
        /// leaves the value unchanged.
        /// </summary>
        private void OnSpecifyDocument()
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Filter = "PCB Document files (*.PCBDoc)|*.PCBDoc|All files (*.*)|*.*",
                RestoreDirectory = true,
            };
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ValueString = openFileDialog.FileName;
            }
        }

        public bool IsBtnVisible => true;
    }
}
