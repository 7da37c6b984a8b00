/*
 * Room alignment settings in sequential layout with 8-byte packing, for marshaling to native code;
 * each bool field is marshaled as a single byte.
 */
using System.Runtime.InteropServices;
using MelnotroSharp.BasicTypes;

namespace xPCBTypes;

/// <summary>
///     Align room parameters.
/// </summary>
[PublicAPI]
[StructLayout(LayoutKind.Sequential, Pack = 8)]
public struct TRoomAlignParameters
{
    /// <summary>
    /// Row and column counts, each stored as a 32-bit integer.
    /// </summary>
    public int    RowCount;
    public int    ColCount;
    public int    OriginX;
    public int    OriginY;
    [MarshalAs(UnmanagedType.I1)] public bool AutoSpacing;
    public int    SpacingX;
    public int    SpacingY;
    [MarshalAs(UnmanagedType.I1)] public bool MoveToGrid;
    public string DoNotUse_SortName;
    [MarshalAs(UnmanagedType.I1)] public bool Ascending;
}
