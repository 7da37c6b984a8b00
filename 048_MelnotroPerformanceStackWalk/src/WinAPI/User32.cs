/*
 * Declares the two user32.dll functions used to find a window's owning thread and count a
 * process's GUI resources.
 */
using System;
using System.Runtime.InteropServices;

namespace Melnotro.Performance.WinAPI
{
    public static class User32
    {
        private const string DllName = "user32.dll";

        public const uint GR_GDIOBJECTS = 0;

        [DllImport(DllName)]
        public static extern uint GetWindowThreadProcessId(IntPtr window, out uint processId);

        [DllImport(DllName)]
        public static extern uint GetGuiResources(IntPtr process, uint flags);
    }
}
