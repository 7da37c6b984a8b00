// Stand-in for DevExpress.Mvvm.UI.OpenFileDialogService: asks for a file to open through the WPF open dialog.
using System.IO;

namespace DevExpress.Mvvm.UI
{
    public class OpenFileDialogService
    {
        private string fileName;

        public string Title { get; set; }

        public string Filter { get; set; }

        public bool ShowDialog()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Title = Title, Filter = Filter };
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
