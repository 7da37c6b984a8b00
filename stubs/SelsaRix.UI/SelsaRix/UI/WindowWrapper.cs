// Stand-in for the SelsaRix UI library's SelsaRix.UI.WindowWrapper.
using System;
using System.Windows.Forms;

namespace SelsaRix.UI
{
    /// <summary>
    /// A host window handle as the owner of a dialog.
    /// </summary>
    public class WindowWrapper : IWin32Window
    {
        public WindowWrapper(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }

        public static explicit operator WindowWrapper(IntPtr handle)
        {
            return new WindowWrapper(handle);
        }
    }
}
