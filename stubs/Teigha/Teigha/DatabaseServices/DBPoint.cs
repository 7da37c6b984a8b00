// Stand-in for the Teigha library's Teigha.DatabaseServices.DBPoint: a point.
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbPoint")]
    public class DBPoint : Entity
    {
        public Point3d Position { get; set; }
    }
}
