/*
 * Win32 interop: a RECT struct laid out like the native one, and an import of GetUpdateRect from
 * user32, which fills the rectangle with the bounds of a window's update region.
 */
using System;
using System.Runtime.InteropServices;

namespace Melnotro.Sch.Core.Interactive
{
    internal static class SysOps
    {
        #region Internal class

        [StructLayout(LayoutKind.Sequential)]
        internal struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
            /// <summary>
            /// These computed properties add no fields, so the marshalled layout stays four ints.
            /// For example, Left 10 and Right 50 give Width 40.
            /// </summary>
            public int Width => Right - Left;
            public int Height => Bottom - Top;
        }
        #endregion

        #region P/Invoke

        [DllImport("user32.dll")]
        internal static extern bool GetUpdateRect(IntPtr hwnd, ref RECT rect, bool erase);
        #endregion

    }
}
