// Stand-in for CRLib.PCB.PCBBoard: a Zuken board file (.pcf); the stand-in reads no layers.
using System.Collections.Generic;

namespace CRLib.PCB
{
    public class PCBBoard : Document
    {
        public PCBBoard(string fileName) : base(fileName)
        {
        }

        public List<string> Layers { get; } = new List<string>();
    }
}
