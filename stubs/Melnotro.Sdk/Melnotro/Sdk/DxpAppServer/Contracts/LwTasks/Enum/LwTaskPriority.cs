// Stand-in for the tasks service's enum Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum.LwTaskPriority.

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum
{
    public enum LwTaskPriority
    {
        None,
        Low,
        Medium,
        High
    }
}
