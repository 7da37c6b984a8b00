using System;
using System.Windows.Forms;

namespace Melnotro.Ansys.Exporter.UI
{
    /// <summary>
    /// Asks for the folder the EDB is written to, starting in InitialDirectory.
    /// </summary>
    internal class FolderSelectDialog
    {
        public string InitialDirectory { get; set; }

        /// <summary>
        /// The selected folder, set when ShowDialog returns true.
        /// </summary>
        public string FileName { get; private set; }

        public bool ShowDialog(IntPtr ownerHandle)
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = InitialDirectory })
            {
                if (dialog.ShowDialog(NativeWindow.FromHandle(ownerHandle)) != DialogResult.OK)
                    return false;
                FileName = dialog.SelectedPath;
                return true;
            }
        }
    }
}
