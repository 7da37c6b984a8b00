// Stand-in for CRLib.PCB.PCBFootprintLibrary: a Zuken footprint library file (.ftf); the stand-in reads no layers.
using System.Collections.Generic;

namespace CRLib.PCB
{
    public class PCBFootprintLibrary : Document
    {
        public PCBFootprintLibrary(string fileName) : base(fileName)
        {
        }

        public List<string> Layers { get; } = new List<string>();
    }
}
