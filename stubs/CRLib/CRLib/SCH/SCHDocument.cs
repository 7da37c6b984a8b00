// Stand-in for CRLib.SCH.SCHDocument: a Zuken schematic and the symbol libraries it uses, by name.
using System.Collections.Generic;

namespace CRLib.SCH
{
    public class SCHDocument : Document
    {
        public SCHDocument(string fileName) : base(fileName)
        {
        }

        public Dictionary<string, SCHLibrary> Libraries { get; } = new Dictionary<string, SCHLibrary>();
    }
}
