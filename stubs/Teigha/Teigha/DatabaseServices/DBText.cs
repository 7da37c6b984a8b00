// Stand-in for the Teigha library's Teigha.DatabaseServices.DBText: a line of text.
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbText")]
    public class DBText : Entity
    {
        public string TextString { get; set; }
        public double Height { get; set; }
        public Point3d Position { get; set; }
        public double Rotation { get; set; }
    }
}
