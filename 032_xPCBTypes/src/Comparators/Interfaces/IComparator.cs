/*
 * Declares COM-visible comparator interfaces with fixed GUIDs. A document comparator adds the
 * component mapping method, and a component-linker comparator adds access to matched and unmatched
 * component lists. Derived interfaces redeclare inherited members with new, because a COM vtable
 * built from a .NET interface holds only that interface's own members, in declaration order.
 * Reordering members or changing a GUID changes the binding that COM clients see.
 */
using System;
using System.Runtime.InteropServices;
using Melnotro.Edp.Interfaces.WorkspaceManager;

namespace Comparators.Interfaces
{
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    [Guid("B1F32DC6-413C-4600-BACD-BAD42D8ACF96")]
    public interface IComparator
    {
        /// <summary>
        /// I1 marshals the bool as a single byte instead of the default four-byte Win32 BOOL.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool RunExt();
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    [Guid("41B28293-4E6B-4048-81E4-B63336D51F90")]
    public interface IDocumentComparator : IComparator
    {
        [return: MarshalAs(UnmanagedType.I1)]
        new bool RunExt();

        TComponentMappingMethod GetComponentMappingMethod();

        void SetComponentMappingMethod(TComponentMappingMethod argValue);
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    [Guid("EDEFCA8E-C4C9-43BD-AF9C-DF89357E9019")]
    public interface IDocumentComparator_ComponentLinker : IDocumentComparator
    {
        [return: MarshalAs(UnmanagedType.I1)]
        new bool RunExt();

        new TComponentMappingMethod GetComponentMappingMethod();

        new void SetComponentMappingMethod(TComponentMappingMethod argValue);

        [return: MarshalAs(UnmanagedType.Interface)]
        IListPair GetListPairs_Components();

        [return: MarshalAs(UnmanagedType.I1)]
        bool RunAskUserMatchByDesignators();
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    [Guid("98FAA85A-32F7-4A64-AF49-2F07D41DEA9E")]
    public interface IListPair
    {
        /// <summary>
        /// The count and the indexed getter together let a COM client walk the matched pairs by
        /// position.
        /// </summary>
        int GetMatchedPairCount();

        [return: MarshalAs(UnmanagedType.Interface)]
        IMatchedPair GetMatchedPair(int argIndex);

        [return: MarshalAs(UnmanagedType.Interface)]
        Rt_IDMObjectList.IDMObjectList GetUnMatchedObjects_Target();

        [return: MarshalAs(UnmanagedType.Interface)]
        Rt_IDMObjectList.IDMObjectList GetUnMatchedObjects_Reference();

        void Clear();

        [return: MarshalAs(UnmanagedType.I1)]
        bool RunExt();
    }
}
