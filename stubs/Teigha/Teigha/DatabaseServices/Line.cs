// Stand-in for the Teigha library's Teigha.DatabaseServices.Line: a line.
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbLine")]
    public class Line : Curve
    {
    }
}
