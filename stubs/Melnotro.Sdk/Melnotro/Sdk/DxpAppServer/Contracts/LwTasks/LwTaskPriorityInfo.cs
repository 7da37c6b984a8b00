// Stand-in for the tasks service's model Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.LwTaskPriorityInfo: a priority key and its display name.

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks
{
    public class LwTaskPriorityInfo
    {
        public string Key { get; set; }
        public string Name { get; set; }
    }
}
