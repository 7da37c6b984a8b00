/*
 * Declares Win32 entry points for finding the active window, sending window messages such as
 * WM_SETREDRAW, and allocating a console.
 */
using System.Runtime.InteropServices;

namespace Melnotro.Designer.InteractiveProperties.Server;

internal static class NativeMethods
{
    public const int WM_SETREDRAW = 11;

    [DllImport("user32.dll", EntryPoint = "GetActiveWindow", CharSet = CharSet.Auto, ExactSpelling = true)]
    public static extern IntPtr GetActiveWindow();

    [DllImport("user32.dll")]
    public static extern IntPtr SendMessage(
        IntPtr hWnd,
        uint Msg,
        IntPtr wParam,
        IntPtr lParam
    );

    /// <summary>
    /// SetLastError lets callers read the failure code through Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern bool AllocConsole();
}
