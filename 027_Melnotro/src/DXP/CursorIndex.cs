/*
 * Maps cursor names to signed integer indexes, with zero as the default and negative values for
 * the rest. Also declares an stdcall entry delegate that returns an Int32 and hands back a raw
 * pointer through its out parameter.
 */
using System;
using System.Runtime.InteropServices;

namespace DXP
{
    public enum CursorIndex
    {
        crDefault = 0,
        crNone = -1,
        crArrow = -2,
        crCross = -3,
        crIBeam = -4,
        /// <summary>
        /// No member has the value -5, so casting -5 to this enum gives an unnamed value.
        /// </summary>
        crSizeNESW = -6,
        crSizeNS = -7,
        crSizeNWSE = -8,
        crSizeWE = -9,
        crUpArrow = -10,
        crHourGlass = -11,
        crDrag = -12,
        crNoDrop = -13,
        crHSplit = -14,
        crVSplit = -15,
        crMultiDrag = -16,
        crSQLWait = -17,
        crNo = -18,
        crAppStart = -19,
        crHelp = -20,
        crHandPoint = -21,
        crSizeAll = -22
    }

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate Int32 InterfaceEntry(out IntPtr ptr);
}
