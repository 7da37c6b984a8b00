// Stand-in for the host SDK's EDP.IComponentHelper: indexed members of a component as calls.
namespace EDP
{
    public static class IComponentHelper
    {
        public static RT_Workspace.IPart DM_SubParts(RT_Workspace.IComponent component, int index) => component.DM_SubParts(index);
    }
}
