/*
 * COM-visible interface for one difference, giving its kinds, tree descriptor text, image index, a
 * settable synchronize decision and a cross-probe action.
 */
using System;
using System.Runtime.InteropServices;
using RT_Workspace;

namespace Differences.Interfaces
{
    [Guid("978AFB89-2913-4526-8176-12923260EA00")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDifference
    {
        IntPtr ObjectAdress();

        TWorkspaceObjectId GetObjectKind();

        TDifferenceKind GetDifferenceKind();

        /// <summary>
        /// Returned as a BSTR, which the interop layer allocates and the receiving side frees.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetState_TreeDescriptorString();

        TSynchronizeDecision GetSynchronizeDecision();

        void SetSynchronizeDecision(TSynchronizeDecision argValue);

        void DoCrossProbe();

        int GetImageIndex();
    }
}
