/*
 * COM-visible IUnknown interface whose one Run call takes a difference manager, compare and
 * mapping modes, a parameter text buffer and an error list, and returns a bool.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Comparators.Interfaces;
using RT_CommonInterfaces;

namespace Differences.Interfaces
{
    [Guid("A8EEAD8C-7ACD-422C-9AC3-9A2DC368351C")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IComparisonRunner
    {
        /// <summary>
        /// I1 marshals the bool as one byte instead of the four-byte Win32 BOOL default.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool Run(
            [In][MarshalAs(UnmanagedType.Interface)] IDifferenceManager argDifferenceManager,
            TCompareMode argCompareMode,
            TComponentMappingMethod argComponentMappingMethod,
            [MarshalAs(UnmanagedType.LPWStr)] StringBuilder argParameters,
            [In][MarshalAs(UnmanagedType.Interface)] IStrings argErrors);
    }
}
