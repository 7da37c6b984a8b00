// Stand-in for DevExpress.Xpf.Core.NativeMethods: the active native window; the stand-in has none.
using System;

namespace DevExpress.Xpf.Core
{
    public static class NativeMethods
    {
        public static IntPtr GetActiveWindow() => IntPtr.Zero;
    }
}
