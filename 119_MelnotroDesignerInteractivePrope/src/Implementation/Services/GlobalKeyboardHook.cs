using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Melnotro.Designer.InteractiveProperties.Server.Implementation.Services;

/// <summary>
/// Hooks keyboard messages retrieved by the creating thread only, not system-wide input. Dispose
/// unhooks it, and the finalizer also calls Dispose.
/// </summary>
public class GlobalKeyboardHook : IDisposable
{
    // ReSharper disable once InconsistentNaming
    public enum HookType
        : int
    {
        WH_JOURNALRECORD = 0,
        WH_JOURNALPLAYBACK = 1,
        WH_KEYBOARD = 2,
        WH_GETMESSAGE = 3,
        WH_CALLWNDPROC = 4,
        WH_CBT = 5,
        WH_SYSMSGFILTER = 6,
        WH_MOUSE = 7,
        WH_HARDWARE = 8,
        WH_DEBUG = 9,
        WH_SHELL = 10,
        WH_FOREGROUNDIDLE = 11,
        WH_CALLWNDPROCRET = 12,
        WH_KEYBOARD_LL = 13,
        WH_MOUSE_LL = 14
    }

    #region Low Level API Stuff that you should not have to touch

    public delegate int CallbackDelegate(int code, IntPtr w, IntPtr l);

    [DllImport("user32", CallingConvention = CallingConvention.StdCall)]
    private static extern IntPtr SetWindowsHookEx(HookType idHook, CallbackDelegate lpfn, IntPtr hInstance,
        int threadId);

    [DllImport("user32", CallingConvention = CallingConvention.StdCall)]
    private static extern bool UnhookWindowsHookEx(IntPtr idHook);

    [DllImport("user32", CallingConvention = CallingConvention.StdCall)]
    private static extern int CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);

    [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern IntPtr GetModuleHandle(string? lpModuleName);

    [DllImport("kernel32.dll")]
    private static extern int GetCurrentThreadId();

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="GlobalKeyboardHook"/> class and installs the keyboard hook.
    /// </summary>
    public GlobalKeyboardHook()
    {
        hookProcDelegate = KeyboardHookProc;
        // A zero module handle with the current thread id installs a thread-local hook whose
        // procedure lives in this process.
        hookId = SetWindowsHookEx(HookType.WH_KEYBOARD,
            hookProcDelegate,
            IntPtr.Zero,
            GetCurrentThreadId());
        // If you call SetWindowHookEx() and specify the ID of the calling thread in the dwThreadId parameter, 
        // the calling thread must have GetMessage or PeekMessage in its message queue. 
        // Otherwise, the calling thread will deadlock and be unable to process any messages system-wide.
    }

    /// <summary>
    /// Releases unmanaged resources and performs other cleanup operations before the
    /// <see cref="GlobalKeyboardHook"/> is reclaimed by garbage collection and uninstalls the keyboard hook.
    /// </summary>
    ~GlobalKeyboardHook()
    {
        Dispose();
    }
        
    public void Dispose()
    {
        // Handlers are removed before unhooking, so no subscriber is called once disposal starts.
        // The disposed flag then makes the callback only forward.
        if (KeyDown != null)
            foreach (var d in KeyDown.GetInvocationList())
                KeyDown -= d as LocalKeyEventHandler;
        if (KeyUp != null)
            foreach (var d in KeyUp.GetInvocationList())
                KeyUp -= d as LocalKeyEventHandler;
        UnhookWindowsHookEx(hookId);
        disposed = true;
    }

    #endregion

    public delegate void LocalKeyEventHandler(int key, bool shift, bool ctrl, bool alt);

    public event LocalKeyEventHandler? KeyDown;
    public event LocalKeyEventHandler? KeyUp;

    private readonly IntPtr hookId;
    private readonly CallbackDelegate hookProcDelegate; // To prevent the delegate from being garbage collected.

    private bool disposed;

    /// <summary>
    /// The callback for the keyboard hook of the current thread. Raises <see cref="KeyDown"/> and <see cref="KeyUp"/>.
    /// </summary>
    [STAThread]
    private int KeyboardHookProc(int code, IntPtr w, IntPtr l)
    {
        // Negative codes must be forwarded untouched under the hook protocol. After disposal every
        // call is forwarded.
        if (code < 0 || disposed)
        {
            return CallNextHookEx(hookId, code, w, l);
        }

        // Only code 0 raises events. Other non-negative codes are forwarded without events.
        if (code == 0)
        {
            try
            {
                // For this hook type, wParam carries the virtual-key code.
                int vkCode = w.ToInt32();

                // Bit 30 clear raises KeyDown; otherwise bit 31 set raises KeyUp. A message with
                // bit 30 set and bit 31 clear raises neither.
                var wasPressed = (l.ToInt64() & 0x40000000) == 0;
                var wasReleased = (l.ToInt64() & 0x80000000) != 0;
                if (wasPressed)
                {
                    // Modifier state is read at callback time through GetKeyState.
                    KeyDown?.Invoke(vkCode, GetShiftPressed(), GetCtrlPressed(), GetAltPressed());
                }
                else if (wasReleased)
                {
                    KeyUp?.Invoke(vkCode, GetShiftPressed(), GetCtrlPressed(), GetAltPressed());
                }
            }
            catch (Exception)
            {
                // Exceptions must not leave the hook procedure.
            }
        }

        // Every call ends by passing the message to the next hook in the chain.
        return CallNextHookEx(hookId, code, w, l);
    }

    [DllImport("user32.dll")]
    public static extern short GetKeyState(Keys virtualKey);

    private static bool CheckKeyPressed(Keys key)
    {
        var keyState = GetKeyState(key);
        // A held key sets the high bit and makes the short negative. The values 0, 1 and -1 count
        // as not pressed, so 1 (toggle bit only) is not pressed and -127 is.
        return keyState > 1 || keyState < -1;
    }

    public static bool GetShiftPressed()
    {
        return CheckKeyPressed(Keys.ShiftKey);
    }

    public static bool GetCtrlPressed()
    {
        return CheckKeyPressed(Keys.ControlKey);
    }

    public static bool GetAltPressed()
    {
        return CheckKeyPressed(Keys.Menu);
    }

    public static bool GetWinPressed()
    {
        // !!! Until this issue has not been resolved by WPF team, we should filter ctrl + a + win and thinks alike.
        // There is a long story from 2005 year behind this issue. Most close WFP code to the reason of problem:
        //      MS.Win32.UnsafeNativeMethods.GetKeyboardState
        return CheckKeyPressed(Keys.LWin) || CheckKeyPressed(Keys.RWin);
    }
}
