// Stand-in for CRLib.SCH.SCHLibrary: a Zuken symbol library, its cells by name.
using System.Collections.Generic;

namespace CRLib.SCH
{
    public class SCHLibrary
    {
        public Dictionary<string, SCHCell> Cells { get; } = new Dictionary<string, SCHCell>();
    }
}
