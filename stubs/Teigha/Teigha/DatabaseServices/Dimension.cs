// Stand-in for the Teigha library's Teigha.DatabaseServices.Dimension: a dimension drawn by its block.
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbRotatedDimension")]
    public class Dimension : Entity
    {
        public ObjectId DimBlockId { get; set; }
        public Point3d DimBlockPosition { get; set; }
        public double HorizontalRotation { get; set; }
    }
}
