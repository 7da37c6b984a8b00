// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Geometry.RotationDirection: the turning sense of an arc.
namespace Ansys.Ansoft.Edb.Geometry
{
    public enum RotationDirection
    {
        kRotateCW,
        kRotateCCW
    }
}
