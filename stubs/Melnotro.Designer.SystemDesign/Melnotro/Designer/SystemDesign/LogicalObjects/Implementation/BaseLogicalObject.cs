// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.BaseLogicalObject: the base of the design's logical objects.
namespace Melnotro.Designer.SystemDesign.LogicalObjects.Implementation
{
    public class BaseLogicalObject
    {
        public int Id { get; set; }
        public string Designator { get; set; }
    }
}
