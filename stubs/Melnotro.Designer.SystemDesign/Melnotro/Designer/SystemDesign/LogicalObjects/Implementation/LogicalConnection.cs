// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.LogicalConnection: a connection between module entries.
using System.Collections.Generic;
using RT_SystemDesign.ECO;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Modules;

namespace Melnotro.Designer.SystemDesign.LogicalObjects.Implementation
{
    public class LogicalConnection : BaseLogicalObject
    {
        public TSdConnectionType ConnectionType { get; set; }
        public List<ModuleEntry> Entries { get; } = new List<ModuleEntry>();
    }
}
