// Stand-in for the host's interop enum SCHInterfaces.TLinePlaceMode.
namespace SCHInterfaces
{
    public enum TLinePlaceMode
    {
        c_Line90Start,
        c_LineAnyAngle,
        c_Line90End,
        c_Line45Start,
        c_Line45End,
        c_LineArcStart,
        c_LineArcEnd,
        c_AutoWire,
        eAutoWire,
        eLine90Start,
        eLine90End,
        eLine45Start,
        eLine45End,
        eLine45,
        eLine45_2,
        eLine90,
        eLine90_2,
        eDirect_Line
    }
}
