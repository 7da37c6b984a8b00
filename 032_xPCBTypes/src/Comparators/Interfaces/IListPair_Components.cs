using Rt_IDMObjectList;
using System.Runtime.InteropServices;

namespace Comparators.Interfaces
{
    /// <summary>
    /// IUnknown-based, so COM clients call members by vtable slot. Adding, removing or reordering
    /// members, or changing the GUID, breaks already-compiled callers.
    /// </summary>
    [
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    Guid("80B5CAA6-64C8-41D0-A5DA-3936F4392C60"),
    ComVisible(true)
    ]
    public interface IListPair_Components : IListPair
    {
        //----------------------------------Methods----------------------------------
        int GetMatchedPairCount();
        [return: MarshalAs(UnmanagedType.Interface)]
        IMatchedPair GetMatchedPair(int argIndex);
        [return: MarshalAs(UnmanagedType.Interface)]
        IDMObjectList GetUnMatchedObjects_Target();
        [return: MarshalAs(UnmanagedType.Interface)]
        IDMObjectList GetUnMatchedObjects_Reference();
        void Clear();

        //----------------------------------Methods----------------------------------
        [return: MarshalAs(UnmanagedType.I1)]
        bool RunExt();
        void RunMapByUniqueId_UseSearchLists();
        /// <summary>
        /// Run a test to determine if any unmatched links were found during the initial search.
        /// </summary>
        /// <param name="argFailedComponentCount">The count of unmatched components</param>
        /// <param name="argTotalComponentCount">The total components in the test list</param>
        /// <returns>True for pass, false for fail - is there unmatched items in the test list?</returns>
        [return: MarshalAs(UnmanagedType.I1)]
        bool RunTestUnmatchedLinksFound(out int argFailedComponentCount, out int argTotalComponentCount);
    }
}
