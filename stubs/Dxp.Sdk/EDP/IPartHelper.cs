// Stand-in for the host SDK's EDP.IPartHelper: indexed members of a part as calls.
namespace EDP
{
    public static class IPartHelper
    {
        public static RT_Workspace.IComponentImplementation DM_CurrentImplementation(RT_Workspace.IPart part, string modelType) => part.DM_CurrentImplementation(modelType);

        public static RT_Workspace.INetItem DM_Pins(RT_Workspace.IPart part, int index) => part.DM_Pins(index);
    }
}
