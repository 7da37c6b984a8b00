// Stand-in for the host's interop enum Rt_Schematic.TLineShape.
namespace Rt_Schematic
{
    public enum TLineShape
    {
        eArrow,
        eNoLineShape,
        eShapeCircle,
        eShapeSquare,
        eSolidArrow,
        eSolidTail,
        eTail,
        eCircle = eShapeCircle,
        eSquare = eShapeSquare
    }
}
