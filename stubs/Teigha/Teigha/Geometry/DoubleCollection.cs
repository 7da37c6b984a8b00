// Stand-in for the Teigha library's Teigha.Geometry.DoubleCollection: a list of numbers.
using System.Collections.Generic;

namespace Teigha.Geometry
{
    public class DoubleCollection : List<double>
    {
    }
}
