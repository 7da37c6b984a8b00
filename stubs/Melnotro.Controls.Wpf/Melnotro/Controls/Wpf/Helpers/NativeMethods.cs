// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.Helpers.NativeMethods: the Win32 calls it wraps.
using System;
using System.Runtime.InteropServices;

namespace Melnotro.Controls.Wpf.Helpers
{
    public static class NativeMethods
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr handle);

        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(out POINT point);

        [DllImport("user32.dll")]
        public static extern bool SetCursorPos(int x, int y);
    }
}
