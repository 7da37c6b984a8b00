// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.ExternallyOwnedWindow: a window the host's main window owns.
using System;
using System.Diagnostics;
using System.Windows.Interop;

namespace Melnotro.Controls.Wpf
{
    public class ExternallyOwnedWindow : Window
    {
        public ExternallyOwnedWindow()
        {
        }

        public ExternallyOwnedWindow(IntPtr ownerWindow)
        {
            new WindowInteropHelper(this).Owner = ownerWindow;
        }

        protected static IntPtr GetCurrentProcessWindow()
        {
            return Process.GetCurrentProcess().MainWindowHandle;
        }
    }
}
