// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.LinkedPropertyGroupType.
namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation
{
    public enum LinkedPropertyGroupType
    {
        Designator,
        Parameters
    }
}
