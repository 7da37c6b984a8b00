// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.DataWrappers.PhysicalConnectionWrapper.PhysicalConnectionWrapper: one wire of a logical connection with its ends.
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Components;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Modules;

namespace Melnotro.Designer.SystemDesign.UI.DataWrappers.PhysicalConnectionWrapper
{
    public class PhysicalConnectionWrapper
    {
        public LogicalConnection LogicalConnection { get; set; }
        public BaseLogicalObject PhysicalConnection { get; set; }
        public string Designator { get; set; }
        public string NetName { get; set; }
        public Module FromModule { get; set; }
        public Module ToModule { get; set; }
        public Component FromPart { get; set; }
        public Component ToPart { get; set; }
        public Pin FirstPin { get; set; }
        public Pin LastPin { get; set; }
    }
}
