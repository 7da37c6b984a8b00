/*
 * Imports the Windows shell's StrCmpLogicalW, which orders strings with embedded digit runs
 * compared numerically.
 */
using System;
using System.Runtime.InteropServices;

namespace GalroZo.Source_Code
{
    static class NativeMethods
    {
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        public static extern int StrCmpLogicalW(String psz1, String psz2);
    }
}
