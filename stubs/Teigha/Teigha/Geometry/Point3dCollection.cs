// Stand-in for the Teigha library's Teigha.Geometry.Point3dCollection: a list of points.
using System.Collections.Generic;

namespace Teigha.Geometry
{
    public class Point3dCollection : List<Point3d>
    {
    }
}
