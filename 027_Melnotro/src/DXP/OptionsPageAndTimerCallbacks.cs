/*
 * Declares a factory delegate for options pages and an stdcall timer callback that receives a
 * timer ID.
 */
using System;
using System.Runtime.InteropServices;

namespace DXP
{
    public delegate RT_ClientServerInterface.IOptionsPage DelegateCreateOptionsPage();

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void HandleTimerEventCallback(UInt32 argID);
}
