// Stand-in for the tasks service's model Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.LwTaskStatusInfo: a status key and its display name.

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks
{
    public class LwTaskStatusInfo
    {
        public string Key { get; set; }
        public string Name { get; set; }
    }
}
