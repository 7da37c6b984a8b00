// Stand-in for the host's WPF folder chooser Melnotro.Controls.Wpf.FileDialogs.FolderChooserDialog:
// no one answers it here, so it is written to the error stream and cancelled.
using System;

namespace Melnotro.Controls.Wpf.FileDialogs
{
    public static class FolderChooserDialog
    {
        public static bool Show(string title, string initialPath, out string path)
        {
            Console.Error.WriteLine($"Choose folder: {title} {initialPath}");
            path = null;
            return false;
        }
    }
}
