/*
 * Packs a callback as a code pointer plus a data pointer in sequential layout, so it crosses into
 * native code as one value. It is built either from raw pointers or from a managed
 * TAddedFileCallBack. In the managed case, a wrapper delegate's function pointer becomes Code and
 * Data is zero. Invoke turns Code back into a delegate and calls it with Data as the first
 * argument.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace RT_VcsInterfaces
{
    [StructLayout(LayoutKind.Sequential)]
    public struct TAddedFileCallBackMethod
    {
        /// <summary>
        /// The first parameter receives Data, and the managed wrapper ignores it. The file name
        /// travels as a BSTR and AAbort as a one-byte bool.
        /// </summary>
        private delegate void MethodDelegate([In] IntPtr self,
                                             [In][MarshalAs(UnmanagedType.BStr)] string AFileName,
                                             TAddedFileReturn AReturn,
                                             [MarshalAs(UnmanagedType.I1)] out bool AAbort);

        /// <summary>
        /// Static, so it is shared by every instance; the lock below guards concurrent adds.
        /// </summary>
        private static readonly List<MethodDelegate> LiveDelegates = new List<MethodDelegate>();

        public IntPtr Code;
        public IntPtr Data;

        public TAddedFileCallBackMethod(IntPtr code, IntPtr data)
        {
            Code = code;
            Data = data;
        }

        /// <summary>
        /// The delegate passed to GetFunctionPointerForDelegate is held in a static list, so it
        /// stays alive for native callers.
        /// </summary>
        public TAddedFileCallBackMethod(TAddedFileCallBack method)
        {
            MethodDelegate methodDelegate = CreateMethodDelegate(method);
            lock (LiveDelegates) LiveDelegates.Add(methodDelegate);
            Code = Marshal.GetFunctionPointerForDelegate(methodDelegate);
            Data = IntPtr.Zero;
        }

        /// <summary>
        /// With a zero Code, as in Zero or a default value, GetDelegateForFunctionPointer throws,
        /// so check Allocated() first.
        /// </summary>
        public void Invoke(string AFileName, TAddedFileReturn AReturn, out bool AAbort)
        {
            ((MethodDelegate)Marshal.GetDelegateForFunctionPointer(Code, typeof(MethodDelegate)))(Data, AFileName, AReturn, out AAbort);
        }

        public bool Allocated()
        {
            return Code != IntPtr.Zero;
        }

        private static MethodDelegate CreateMethodDelegate(TAddedFileCallBack method)
        {
            return (IntPtr self, string AFileName, TAddedFileReturn AReturn, out bool AAbort) => method.Invoke(AFileName, AReturn, out AAbort);
        }
		
        public static readonly TAddedFileCallBackMethod Zero = new TAddedFileCallBackMethod(IntPtr.Zero, IntPtr.Zero);
    }
}
