/*
 * Declares two stdcall callback signatures for host commands. One runs a command against a
 * document view and gets the parameters as a wide-string buffer.
 */
using RT_ClientServerInterface;
using System.Runtime.InteropServices;
using System.Text;

namespace DXP
{
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void CommandProc(
        IServerDocumentView argContext,
        [MarshalAs(UnmanagedType.LPWStr)] StringBuilder argParameters
    );

    /// <summary>
    /// Reports a command's enabled, checked and visible flags through ref parameters, and its
    /// caption and image file through string buffers.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void GetStateProc(
        IServerDocumentView argContext,
        [MarshalAs(UnmanagedType.LPWStr)] StringBuilder argParameters,
        ref bool Enabled,
        ref bool Checked,
        ref bool Visible,
        [MarshalAs(UnmanagedType.LPWStr)] StringBuilder Caption,
        [MarshalAs(UnmanagedType.LPWStr)] StringBuilder ImageFile
    );
}
