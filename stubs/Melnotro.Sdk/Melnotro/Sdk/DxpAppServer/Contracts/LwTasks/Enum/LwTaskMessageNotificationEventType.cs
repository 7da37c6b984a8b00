// Stand-in for the tasks service's enum Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum.LwTaskMessageNotificationEventType.

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum
{
    public enum LwTaskMessageNotificationEventType
    {
        ThreadMessageAdded,
        ThreadMessageChanged,
        ThreadMessageDeleted
    }
}
