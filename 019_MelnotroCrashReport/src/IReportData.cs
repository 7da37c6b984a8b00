/*
 * COM interface, derived directly from IUnknown, through which native code fetches the report text
 * as a BSTR.
 */
using System.Runtime.InteropServices;

namespace Melnotro.CrashReport
{
    [ComVisible(true)]
    [Guid("450A24ED-6111-47EB-A984-7909FE8D9D98")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IReportData
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetReport();
    }
}
