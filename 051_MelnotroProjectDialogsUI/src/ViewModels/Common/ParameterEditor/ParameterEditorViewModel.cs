/*
 * Backs an editable list of name/value parameters, with commands to append a blank row, delete the
 * selected rows and select every row. SelectedParameters is a separate collection that the delete
 * command reads and SelectAll fills. Delete is enabled only while something is selected, and
 * select-all only while the list has rows.
 */
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;

namespace Melnotro.ProjectDialogs.UI.ViewModels.Common.ParameterEditor
{
    public class ParameterEditorViewModel : NotifyPropertyChangedBase
    {
        private bool isExpandParameters;

        public ParameterEditorViewModel()
        {
            AddParameterCommand = new SimpleCommand(AddParameter);
            DeleteParametersCommand = new SimpleCommand(DeleteParameters, CanDeleteParameters);
            SelectAllCommand = new SimpleCommand(SelectAll, CanSelectAll);
            Parameters = new ObservableCollectionEx<ParameterViewModel>();
        }

        public bool IsExpandParameters
        {
            get { return isExpandParameters; }
            set { Set(ref isExpandParameters, value); }
        }
        public ObservableCollectionEx<ParameterViewModel> Parameters { get; }
        public ObservableCollectionEx<ParameterViewModel> SelectedParameters { get; } = new ObservableCollectionEx<ParameterViewModel>();

        public ICommand AddParameterCommand { get; }
        public ICommand DeleteParametersCommand { get; }
        public ICommand SelectAllCommand { get; }
                
        private void AddParameter()
        {
            var item = new ParameterViewModel();
            Parameters.Add(item);
        }

        private bool CanDeleteParameters()
        {
            return SelectedParameters.Any();
        }

        private void DeleteParameters()
        {
            // Removals are made inside a change-event suppression block on Parameters; the
            // selection is copied with ToList first so the loop never enumerates a collection that
            // may change while rows are removed.
            using (Parameters.DeclareSuppressChangeEventsBlock())
            {
                foreach (var item in SelectedParameters.ToList())
                    Parameters.Remove(item);
            }
        }

        private bool CanSelectAll()
        {
            return Parameters.Any();
        }

        private void SelectAll()
        {
            // The selection becomes an exact copy of the current list, replacing whatever was
            // selected before.
            SelectedParameters.ReplaceAllSuppressChangeEvents(Parameters);
        }
    }
}
