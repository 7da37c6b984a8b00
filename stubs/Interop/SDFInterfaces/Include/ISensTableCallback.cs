// Stand-in for the host's interop interface SDFInterfaces.Include.ISensTableCallback: the chart window's sensitivity-table callback.
using System;

namespace SDFInterfaces.Include
{
    public interface ISensTableCallback
    {
        IntPtr CreateTable(IntPtr argHwndParent);
        bool IsTableValid(IntPtr argControl, IntPtr argHwndParent);
        void SetTableChart(IntPtr argControl, IChart argChart);
        void UpdateTableSize(IntPtr argControl);
        void SetTableColor(IntPtr argControl, uint argBgColor, uint argForeColor);
        void ShowTable(IntPtr argControl, bool argShow);
    }
}
