/*
 * Imports the native GetShapeFactory entry point from PolyShapeUtils.dll, which returns an
 * IShapeFactory COM interface through its out parameter.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;


using PCBInterfaces;
using RT_PolyShapeUtils_Interfaces;

namespace Melnotro.HealthChecker
{
    /// <summary>
    /// The static class with polygon algorithms imports.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class PolyShapeUtils
    {
        [DllImport("PolyShapeUtils.dll", EntryPoint = "GetShapeFactory", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void GetShapeFactory([MarshalAs(UnmanagedType.Interface)] out IShapeFactory argResult);
    }
}
