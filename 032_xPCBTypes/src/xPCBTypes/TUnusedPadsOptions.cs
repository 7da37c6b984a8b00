using System.Runtime.InteropServices;
using MelnotroSharp.BasicTypes;

namespace xPCBTypes;

/// <summary>
///     Defines objects to which the commands <br />
///     - Polygon Manager <br />
///     - Snapshot manager <br />
///     - Add Thermal Relives <br />
///     - Remove Thermal Relives <br />
///     are going to be applied.
/// </summary>
[PublicAPI]
[StructLayout(LayoutKind.Sequential, Pack = 8)]
public struct TUnusedPadsOptions
{
    /// <summary>
    /// Each flag marshals as one byte at offsets 0 to 3, so Mode lands at offset 4 and the struct
    /// is 8 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)] public bool ProcessVias;
    [MarshalAs(UnmanagedType.I1)] public bool ProcessPads;
    [MarshalAs(UnmanagedType.I1)] public bool OnlySelected;
    [MarshalAs(UnmanagedType.I1)] public bool PreserveStartEnd;
    public                               int  Mode;
}
