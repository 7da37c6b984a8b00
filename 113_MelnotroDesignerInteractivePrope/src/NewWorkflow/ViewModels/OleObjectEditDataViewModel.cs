/*
 * Lets the user edit the data of one selected OLE object in place. The edit command runs the
 * object's editor and sets the isEditorOpened flag. The save command closes the editor and keeps
 * the changes, the cancel command closes it and discards them, and both clear the flag. The flag
 * drives IsEditorOpened and decides which command labels are searchable. Releasing the data
 * objects while the editor is open cancels first, so the editor is closed before the objects are
 * let go.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using System.Collections.Generic;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using System;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    [ForSingleSelectionOnly]
    internal class OleObjectEditDataViewModel : PropertyViewModelBase<PcbOleObjectDataObject>
    {
        private bool isEditorOpened;

        public OleObjectEditDataViewModel(IReadOnlyList<PcbOleObjectDataObject> dataObjects) : base(dataObjects)
        {
            // More than one object is rejected; this check does not reject an empty list.
            if (dataObjects.Count > 1)
            {
                throw new ArgumentException($"View model {nameof(OleObjectEditDataViewModel)} is for single selection only");
            }
            
            EditDataCommand = new SimpleCommand(OpenEditorAction);
            SaveDataCommand = new SimpleCommand(SaveDataAction);
            CancelCommand = new SimpleCommand(CancelAction);
        }

        public ICommand EditDataCommand { get; }
        public ICommand SaveDataCommand { get; }
        
        public ICommand CancelCommand { get; }
        #region Public methods

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        public bool IsEditorOpened => isEditorOpened;

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // Only the commands usable in the current state are searchable: Save and Cancel while
            // editing, Edit Data otherwise.
            if (isEditorOpened)
            {
                yield return Resources.OleObject_Save;
                yield return Resources.OleObject_Cancel;
            }
            else
            {
                yield return Resources.OleObject_EditData;
            }
        }

        public override string PropAutomationId => "EditData";

        public override void ReleaseDataObjects()
        {
            if (isEditorOpened)
            {
                // Closes an open editor without saving before the data objects are released.
                CancelAction();
            }
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        #endregion
        
        #region Private methods

        private void CancelAction()
        {
            // Passing false closes the editor and discards the edits.
            FirstObjectUnchecked?.CloseEditor(false);
            isEditorOpened = false;
            // Notifies the view so it can switch the shown buttons back to the Edit Data state.
            RaisePropertyChanged(nameof(IsEditorOpened));
        }

        private void SaveDataAction()
        {
            // Passing true closes the editor and keeps the edits.
            FirstObjectUnchecked?.CloseEditor(true);
            isEditorOpened = false;
            RaisePropertyChanged(nameof(IsEditorOpened));
        }

        private void OpenEditorAction()
        {
            FirstObjectUnchecked?.RunEditor();
            // The flag is set even when there is no first object to run the editor on.
            isEditorOpened = true;
            RaisePropertyChanged(nameof(IsEditorOpened));
        }
        #endregion
    }
}
