// Stand-in for DevExpress.Mvvm.UI.SaveFileDialogService: asks for a file to save through the WPF save dialog.
using System.IO;

namespace DevExpress.Mvvm.UI
{
    public class SaveFileDialogService
    {
        private string fileName;

        public string Title { get; set; }

        public string Filter { get; set; }

        public string DefaultFileName { get; set; }

        public string DefaultExt { get; set; }

        public bool ShowDialog()
        {
            var dialog = new Microsoft.Win32.SaveFileDialog { Title = Title, Filter = Filter, FileName = DefaultFileName, DefaultExt = DefaultExt };
            if (dialog.ShowDialog() != true)
            {
                return false;
            }

            fileName = dialog.FileName;
            return true;
        }

        public string GetFullFileName() => Path.GetFullPath(fileName);
    }
}
