/*
 * Declares COM-visible interfaces based on IUnknown for a plot axis and for a list of axes. An
 * axis exposes a native handle, a bounding rectangle and links to its parent chart and plot. The
 * list exposes indexed access to its items as primitives. In COM interop, methods take vtable
 * slots in declaration order, so that order matters.
 */
using System;
using System.Runtime.InteropServices;
using rt_basic;

namespace SDFInterfaces
{
    /// <summary>
    /// Axis interface represents the axis of a plot
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("BA0B98D0-8123-4F48-86A1-9D952989D12C")]
    public interface IAxis : IPrimitive, IObjectInterface
    {
        IntPtr GetProperty_IObjectHandle();

        /// <summary>
        /// This placeholder still takes a vtable slot, so later methods keep their positions.
        /// </summary>
        void DoNotUse_GetProperty_ViewablePrimitiveId_0();

        void SetProperty_BoundingRect(TRect argValue);

        TRect GetProperty_BoundingRect();

        [return: MarshalAs(UnmanagedType.Interface)]
        IChart GetProperty_ParentChartInterface();

        [return: MarshalAs(UnmanagedType.Interface)]
        IPlot GetProperty_ParentPlot();

        /// <summary>
        /// Pairs with GetProperty_ParentPlot; the plot crosses as a COM interface pointer.
        /// </summary>
        void SetProperty_ParentPlot([MarshalAs(UnmanagedType.Interface)] IPlot argValue);
    }

    /// <summary>
    /// Axis List interface represents a list of axis on a plot
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("5FF6999D-6E40-4E2E-88F9-5A7178909322")]
    public interface IAxisList : IPrimitiveList, IInterfaceList
    {
        /// <summary>
        /// The seventeen DoNotUse placeholders, numbered 0 to 16, fill slots ahead of
        /// GetProperty_Primitive. Removing or reordering them shifts its slot.
        /// </summary>
        void DoNotUse_Get_0();

        void DoNotUse_GetCapacity_1();

        void DoNotUse_GetCount_2();

        void DoNotUse_Put_3();

        void DoNotUse_SetCapacity_4();

        void DoNotUse_SetCount_5();

        void DoNotUse_Clear_6();

        void DoNotUse_Delete_7();

        void DoNotUse_Exchange_8();

        void DoNotUse_First_9();

        void DoNotUse_IndexOf_10();

        void DoNotUse_Add_11();

        void DoNotUse_Insert_12();

        void DoNotUse_Last_13();

        void DoNotUse_Remove_14();

        void DoNotUse_Lock_15();

        void DoNotUse_Unlock_16();

        /// <summary>
        /// Returns the item at argIndex as an IPrimitive rather than as an IAxis.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IPrimitive GetProperty_Primitive(int argIndex);
    }
}
