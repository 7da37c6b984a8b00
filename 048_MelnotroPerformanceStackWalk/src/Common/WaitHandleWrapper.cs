using System;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace Melnotro.Performance.Common
{
    /// <summary>
    /// Waits on a system handle that the caller owns, such as a process handle, which becomes
    /// signalled when the process exits.
    /// </summary>
    public sealed class WaitHandleWrapper : WaitHandle
    {
        public WaitHandleWrapper(IntPtr handle)
        {
            SafeWaitHandle = new SafeWaitHandle(handle, false);
        }
    }
}
