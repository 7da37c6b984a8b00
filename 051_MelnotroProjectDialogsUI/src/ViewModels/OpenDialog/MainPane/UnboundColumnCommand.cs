using System;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm.Xpf;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane
{
    /// <summary>
    /// Fills the search grid's parameter columns: the cell of a row and a column is the value of
    /// the row's project parameter named like the column; a project without it shows nothing.
    /// </summary>
    public class UnboundColumnCommand : ICommand
    {
        private readonly ManagedSearchViewModel searchViewModel;

        public UnboundColumnCommand(ManagedSearchViewModel searchViewModel)
        {
            this.searchViewModel = searchViewModel;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => parameter is UnboundColumnRowArgs;

        public void Execute(object parameter)
        {
            var args = (UnboundColumnRowArgs)parameter;
            if (!args.IsGetData)
                return;
            var project = searchViewModel.ProjectAt(args.SourceIndex);
            args.Value = project.Parameters?.FirstOrDefault(p => p.Name == args.FieldName)?.Value;
        }
    }
}
