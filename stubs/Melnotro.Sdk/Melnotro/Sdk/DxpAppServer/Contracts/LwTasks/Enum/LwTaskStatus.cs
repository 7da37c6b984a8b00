// Stand-in for the tasks service's enum Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum.LwTaskStatus.

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum
{
    public enum LwTaskStatus
    {
        Open,
        InProgress,
        Completed
    }
}
