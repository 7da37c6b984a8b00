// Stand-in for WindowsAPICodePack's Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog: the Windows shell
// picker does not run here, so the dialog is closed at once without a choice.
using System;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public class CommonOpenFileDialog : IDisposable
    {
        public bool IsFolderPicker { get; set; }

        public string InitialDirectory { get; set; }

        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog() => CommonFileDialogResult.Cancel;

        public void Dispose()
        {
        }
    }
}
