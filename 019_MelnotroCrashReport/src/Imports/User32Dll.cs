/*
 * Declares GetGuiResources, which returns how many GDI or USER object handles a process holds, as
 * selected by the flag constants.
 */
using System.Runtime.InteropServices;



namespace Melnotro.CrashReport.Imports

{

    internal class User32Dll

    {

        public const string DllName = "user32.dll";



        public const int GR_GDIOBJECTS = 0x0000;

        public const int GR_USEROBJECTS = 0x0001;



        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]

        public static extern int GetGuiResources(System.IntPtr hProcess, int uiFlags);

    }

}
