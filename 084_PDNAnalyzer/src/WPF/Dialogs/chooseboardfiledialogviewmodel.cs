/*
 * Bindable state for choosing a board file: a plain list of candidate names and the chosen name,
 * where only the choice raises change notification through SetProperty.
 */
using PDNAnalyzer.WPF.ViewModel;
using System.Collections.Generic;

namespace PDNAnalyzer.WPF.Dialogs
{
    class ChooseBoardFileDialogViewModel:ViewModelBase
    {
        string selectedBoardFile;
        public IEnumerable<string> BoardFiles { get; set; }
        public string SelectedFile
        {
            get
            {
                return selectedBoardFile;
            }
            set
            {
                SetProperty(ref selectedBoardFile, value);
            }
        }
    }
}
