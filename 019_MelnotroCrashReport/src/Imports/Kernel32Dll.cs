/*
 * Turns a named export of a loaded module into a callable delegate of the requested type, or null
 * (the default) when the module has no such export.
 */
using System;

using System.Runtime.InteropServices;



namespace Melnotro.CrashReport.Imports

{

    internal class Kernel32Dll

    {

        /// <summary>
        /// The name is marshaled as ANSI by default, the form GetProcAddress accepts.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", SetLastError = true)]

        public static extern IntPtr GetProcedureAddress(IntPtr moduleHandle, string name);



        public static TDelegate GetProcedureDelegate<TDelegate>(IntPtr moduleHandle, string name)

        {

            var procedureAddress = GetProcedureAddress(moduleHandle, name);

            return procedureAddress == IntPtr.Zero ? default(TDelegate) : Marshal.GetDelegateForFunctionPointer<TDelegate>(procedureAddress);

        }

    }

}
