using System;
using Melnotro.Performance.WinAPI;
using Microsoft.Win32.SafeHandles;

namespace Melnotro.Performance.StackWalk.ComInterop
{
    /// <summary>
    /// A loaded native library, freed once the last wrapper that holds it is released.
    /// </summary>
    public sealed class SafeLibraryHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeLibraryHandle(IntPtr handle)
            : base(true)
        {
            SetHandle(handle);
        }

        protected override bool ReleaseHandle() => Kernel32.FreeLibrary(handle);
    }
}
