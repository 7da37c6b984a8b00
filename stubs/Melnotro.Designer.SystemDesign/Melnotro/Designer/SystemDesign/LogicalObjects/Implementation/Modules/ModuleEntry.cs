// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Modules.ModuleEntry: an entry (connector) of a module.
using System.Collections.Generic;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Components;

namespace Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Modules
{
    public class ModuleEntry : BaseLogicalObject
    {
        public LogicalConnection Connection { get; set; }
        public ModuleEntry MatedEntry { get; set; }
        public List<Component> Parts { get; } = new List<Component>();
        public List<Pin> Pins { get; } = new List<Pin>();

        public IEnumerable<Component> GetParts() => Parts;

        public IEnumerable<Pin> GetPins() => Pins;
    }
}
