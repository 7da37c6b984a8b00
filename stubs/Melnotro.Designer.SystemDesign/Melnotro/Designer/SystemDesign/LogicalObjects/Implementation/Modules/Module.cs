// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Modules.Module: a module.
namespace Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Modules
{
    public class Module : BaseLogicalObject
    {
    }
}
