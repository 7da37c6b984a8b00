// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Components.Pin: a pin of a part or entry.
namespace Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Components
{
    public class Pin : BaseLogicalObject
    {
        public Component Component { get; set; }
        public Pin MatedPin { get; set; }
        public BaseLogicalObject Entry { get; set; }
        public string NetName { get; set; }

        public Component GetMatedComponent() => MatedPin?.Component;

        public Pin GetMatedPin() => MatedPin;

        public BaseLogicalObject GetEntry() => Entry;
    }
}
