// Stand-in for the host's Melnotro.Edp.UI.Controls.NativeMethods: the user32 and kernel32 calls that watch focus and keys in a hosted native frame.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Melnotro.Edp.UI.Controls
{
    public static class NativeMethods
    {
        /// <summary>The CBT hook's code for a window about to get the focus.</summary>
        public const int HCBT_SETFOCUS = 9;

        public delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);

        public enum HookType
        {
            WH_KEYBOARD = 2,
            WH_CBT = 5
        }

        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowsHookEx(HookType hookType, HookProc hookProc, IntPtr module, uint threadId);

        [DllImport("user32.dll")]
        public static extern bool UnhookWindowsHookEx(IntPtr hook);

        [DllImport("user32.dll")]
        public static extern IntPtr CallNextHookEx(IntPtr hook, int code, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll")]
        public static extern uint GetCurrentThreadId();

        [DllImport("user32.dll")]
        public static extern IntPtr GetFocus();

        [DllImport("user32.dll")]
        public static extern IntPtr GetParent(IntPtr window);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetClassName(IntPtr window, StringBuilder className, int maxCount);
    }
}
