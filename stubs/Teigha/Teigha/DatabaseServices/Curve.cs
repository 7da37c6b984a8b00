// Stand-in for the Teigha library's Teigha.DatabaseServices.Curve: an entity from a start to an end point.
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    public class Curve : Entity
    {
        public virtual Point3d StartPoint { get; set; }
        public virtual Point3d EndPoint { get; set; }
    }
}
