// Stand-in for the tasks service's enum Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum.LwTaskMessageType.

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum
{
    public enum LwTaskMessageType
    {
        Comment,
        Event
    }
}
