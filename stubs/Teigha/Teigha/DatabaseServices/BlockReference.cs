// Stand-in for the Teigha library's Teigha.DatabaseServices.BlockReference: an inserted block.
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbBlockReference")]
    public class BlockReference : Entity
    {
        /// <summary>
        /// Settable here and kept apart from BlockTableRecord, unlike Teigha, where Name is
        /// read-only and comes from the referenced block.
        /// </summary>
        public string Name { get; set; }
        public Point3d Position { get; set; }
        public double Rotation { get; set; }
        public Scale3d ScaleFactors { get; set; } = new Scale3d(1, 1, 1);
        public ObjectId BlockTableRecord { get; set; }
    }
}
