// Stand-in for the tasks service's enum Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum.LwTaskNotificationEventType.

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum
{
    public enum LwTaskNotificationEventType
    {
        ThreadAdded,
        ThreadChanged,
        ThreadMemberChanged,
        ThreadDeleted
    }
}
