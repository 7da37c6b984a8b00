namespace JTAGMaps.Source_Code
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// Encapsulates constant values used throughout the application.
    /// </summary>
    internal static class Constants
    {
        //IMPORTANT: Don't modify values because code routines depending on ENUM order!

        /// <summary>
        /// Value of passed alert type.
        /// </summary>
        public const int AMT_PASSED = 0;
        /// <summary>
        /// Value of failed alert type.
        /// </summary>
        public const int AMT_FAIL = 1;
        /// <summary>
        /// Value of error alert type.
        /// </summary>
        public const int AMT_ERROR = 2;
        /// <summary>
        /// Value of warning alert type.
        /// </summary>
        public const int AMT_WARNING = 3;
        /// <summary>
        /// Value of no report alert type.
        /// </summary>
        public const int AMT_NOREPORT = 4;
        /// <summary>
        /// Value of information alert type.
        /// </summary>
        public const int AMT_INFO = 5;
        /// <summary>
        /// Value of instruction alert type.
        /// </summary>
        public const int AMT_INSTRUCTION = 6;
        /// <summary>
        /// Value of silent information alert type.
        /// </summary>
        public const int AMT_INFO_SILENT = 7;

        /// <summary>
        /// Constant for an undefined device type.
        /// </summary>
        public const string COMPCAT_UNKNOWN = "<Select>";
        /// <summary>
        /// Constant for a boundary scan device type.
        /// </summary>
        public const string COMPCAT_BSCAN = "BoundaryScan";
        /// <summary>
        /// Constant for a connector device type.
        /// </summary>
        public const string COMPCAT_CONNECTOR = "Connector";
        /// <summary>
        /// Constant for a connection device type.
        /// </summary>
        public const string COMPCAT_CONNECTION = "Connection";
        /// <summary>
        /// Constant for a resistor device type.
        /// </summary>
        public const string COMPCAT_RESISTOR = "Resistor";
        /// <summary>
        /// Constant for an inductor device type.
        /// </summary>
        public const string COMPCAT_INDUCTOR = "Inductor";
        /// <summary>
        /// Constant for a capacitor device type.
        /// </summary>
        public const string COMPCAT_CAPACITOR = "Capacitor";
        /// <summary>
        /// Constant for a parallel device type.
        /// </summary>
        public const string COMPCAT_PARALLEL = "Parallel";
        /// <summary>
        /// Constant for a resonator device type.
        /// </summary>
        public const string COMPCAT_RESONATOR = "Resonator";

        // ChainGenerator ChainTable Layout
        public const int CGT_DEVICE_CELL_WIDTH = 72;
        /// <summary>
        /// These are fixed pixel layout values for chain table cells; the text Y offsets are
        /// measured from the top of a cell and lie within its 130-pixel height.
        /// </summary>
        public const int CGT_DEVICE_CELL_HEIGHT = 130;
        public const int CGT_TXT_Y_DTYPE1 = 8;
        public const int CGT_TXT_Y_DTYPE2 = 20;
        public const int CGT_TXT_Y_DTYPE3 = 14;
        /// <summary>
        /// Device text sits at 58 and board text at 97, so the type rows (8 to 20) come first, then
        /// the device, then the board.
        /// </summary>
        public const int CGT_TXT_Y_DEVICE = 58;
        public const int CGT_TXT_Y_BOARD = 97;
    }

    /// <summary>
    /// Encapsulates definitions used throughout the application.
    /// </summary>
    public static class Definitions
    {
        //IMPORTANT: Don't modify values because code routines depending on ENUM order!

        /// <summary>
        /// Enumerates the modes for cells within a chain.
        /// </summary>
        public enum ChainCellMode
        {
            /// <summary>
            /// Not Initialized.
            /// </summary>
            MODE_NOTINIT = -1,
            /// <summary>
            /// No Mode.
            /// </summary>
            MODE_NONE = 0,
            /// <summary>
            /// Mode for TDI.
            /// </summary>
            MODE_TDI = 1,
            /// <summary>
            /// Mode for TDO.
            /// </summary>
            MODE_TDO = 2,
            /// <summary>
            /// Mode for connecting signals.
            /// </summary>
            MODE_CONNECT = 3,
            /// <summary>
            /// Mode for chip (package).
            /// </summary>
            MODE_CHIP = 4
        }

        /// <summary>
        /// Enumerates the separators for device input/output pins.
        /// </summary>
        public enum DevicePinSeparator
        {
            /// <summary>
            /// No device pin separator.
            /// </summary>
            SEPARATOR_NONE = 0,
            /// <summary>
            /// Device pin separator in style <em> "pattern pin pattern" </em>.
            /// </summary>
            SEPARATOR_SPACED_DASH = 1,
            /// <summary>
            /// Device pin separator in style <em> "pattern.pin" </em>.
            /// </summary>
            SEPARATOR_DOT = 2
        }
    }

    /// <summary>
    /// Structure for holding a JTAG alias name.
    /// </summary>
    public struct JTQuickScanAlias
    {
        /// <summary>
        /// Content of the node as string.
        /// </summary>
        internal IntPtr m_strId;
        /// <summary>
        /// Next node.
        /// </summary>
        internal IntPtr m_pNext;
    }

    /// <summary>
    /// Structure for holding a board of the "Quick Scan" mode.
    /// </summary>
    public struct JTQuickScanBoard
    {
        /// <summary>
        /// Integer determining the type of the board.
        /// </summary>
        public int m_iType;
        /// <summary>
        /// Content of the board name as string.
        /// </summary>
        internal IntPtr m_strBoard;
        /// <summary>
        /// Content of the board type as string.
        /// </summary>
        internal IntPtr m_strBoardType;
        /// <summary>
        /// Next node.
        /// </summary>
        internal IntPtr m_pNext;
    }

    /// <summary>
    /// Structure for holding a JTAG chain of the "Quick Scan" mode.
    /// </summary>
    public struct JTQuickScanChain
    {
        /// <summary>
        /// Integer for the tap.
        /// </summary>
        public int m_iTap;
        /// <summary>
        /// Pointer to the _JTQuickScanDevice.
        /// </summary>
        internal IntPtr m_apDeviceList;
        /// <summary>
        /// Next node.
        /// </summary>
        internal IntPtr m_pNext;
    }

    /// <summary>
    /// Structure for holding a connection of the "Quick Scan" mode.
    /// </summary>
    public struct JTQuickScanConnection
    {
        /// <summary>
        /// Content of the first pin as string.
        /// </summary>
        internal IntPtr m_strPin1Nr;
        /// <summary>
        /// Content of the second pin as string.
        /// </summary>
        internal IntPtr m_strPin2Nr;
        /// <summary>
        /// Next node.
        /// </summary>
        internal IntPtr m_pNext;
    }

    /// <summary>
    /// Structure for holding a constraint of the "Quick Scan" mode.
    /// </summary>
    public struct JTQuickScanConstraint
    {
        /// <summary>
        /// Integer for the constraint type.
        /// </summary>
        public int m_iType;
        /// <summary>
        /// Content of the sub part as string.
        /// </summary>
        internal IntPtr m_strSubPart;
        /// <summary>
        /// Content of the condition as string.
        /// </summary>
        internal IntPtr m_strCondition;
        /// <summary>
        /// Next node.
        /// </summary>
        internal IntPtr m_pNext;
    }

    /// <summary>
    /// Structure for holding a device of the "Quick Scan" mode.
    /// </summary>
    public struct JTQuickScanDevice
    {
        /// <summary>
        /// Content of the ID as string.
        /// </summary>
        internal IntPtr m_strId;
        /// <summary>
        /// Content of the type as string.
        /// </summary>
        internal IntPtr m_strType;
        /// <summary>
        /// Content of the ID-code as string.
        /// </summary>
        internal IntPtr m_strIDCode;
        /// <summary>
        /// Next node.
        /// </summary>
        internal IntPtr m_pNext;
    }

    /// <summary>
    /// Structure for holding a package of the "Quick Scan" mode.
    /// </summary>
    public struct JTQuickScanPackage
    {
        /// <summary>
        /// Content of the ID as string.
        /// </summary>
        internal IntPtr m_strId;
        /// <summary>
        /// Integer for the amount of pins.
        /// </summary>
        public int m_iPinCount;
        /// <summary>
        /// Next node.
        /// </summary>
        internal IntPtr m_pNext;
    }

    /// <summary>
    /// Structure for holding a record of the "Quick Scan" mode.
    /// </summary>
    public struct JTQuickScanRecord
    {

        /// <summary>
        /// Content of the object name as string.
        /// </summary>
        internal IntPtr m_strObj;
        /// <summary>
        /// Content of the ID as string.
        /// </summary>
        internal IntPtr m_strId;
        /// <summary>
        /// Content of the type as string.
        /// </summary>
        internal IntPtr m_strType;
        /// <summary>
        /// Content of the description as string.
        /// </summary>
        internal IntPtr m_strDescr;
        /// <summary>
        /// Integer for the color value.
        /// </summary>
        public int m_iColor;
        /// <summary>
        /// Next node.
        /// </summary>
        internal IntPtr m_pNext;
    
    }

    /// <summary>
    /// Safe Wrapper for calling unmanaged native Windows API methods
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static class SafeNativeMethods
    {
        /// <summary>
        /// Compares two string values, treating consecutive digits as numeric values.
        /// </summary>
        [DllImport("shlwapi.dll", EntryPoint = "StrCmpLogicalW", ExactSpelling = true, CharSet = CharSet.Unicode)]
        public static extern int StrCmpLogicalW(string psz1, string psz2);
    }
}
