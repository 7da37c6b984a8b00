/*
 * Declares an stdcall callback that takes an interface GUID and an instance pointer, and returns
 * an int and a result pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace DXP
{
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int GetHardInterfaceByDispatchMethod(
        [In, MarshalAs(UnmanagedType.LPStruct)] Guid guid,
        IntPtr instance,
        out IntPtr result
    );
}
