// Stand-in for the Teigha library's Teigha.DatabaseServices.Hatch: a hatch of boundary loops.
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    [Wrapper("AcDbHatch")]
    public class Hatch : Entity
    {
        public List<HatchLoop> Loops { get; } = new List<HatchLoop>();
        public int NumberOfLoops => Loops.Count;

        public HatchLoop GetLoopAt(int index) => Loops[index];
    }
}
