// Stand-in for the host's interop enum SCHInterfaces.TLinePlaceMode.
namespace SCHInterfaces
{
    public enum TLinePlaceMode
    {
        // In the order of the wire command's mode names, which it indexes by value.
        c_LineAnyAngle,
        c_Line90Start,
        c_Line90End,
        c_Line45Start,
        c_Line45End,
        c_LineArcStart,
        c_LineArcEnd,
        c_AutoWire,
        eAutoWire = c_AutoWire,
        eLine90Start = c_Line90Start,
        eLine90End = c_Line90End,
        eLine45Start = c_Line45Start,
        eLine45End = c_Line45End,
        eLine45 = c_Line45Start,
        eLine45_2 = c_Line45End,
        eLine90 = c_Line90Start,
        eLine90_2 = c_Line90End,
        eDirect_Line = c_LineAnyAngle
    }
}
