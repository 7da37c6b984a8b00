// Stand-in for the Teigha library's Teigha.DatabaseServices.MText: a text of several lines.
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbMText")]
    public class MText : Entity
    {
        public string Contents { get; set; }
        public double TextHeight { get; set; }
        public double ActualWidth { get; set; }
        public Point3d Location { get; set; }
        public double Rotation { get; set; }
        public AttachmentPoint Attachment { get; set; }
    }
}
