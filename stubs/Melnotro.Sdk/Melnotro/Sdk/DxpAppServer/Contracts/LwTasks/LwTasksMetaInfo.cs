// Stand-in for the tasks service's model Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.LwTasksMetaInfo: the statuses and priorities a project's tasks use.
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks
{
    public class LwTasksMetaInfo
    {
        public List<LwTaskStatusInfo> Statuses { get; set; } = new List<LwTaskStatusInfo>();
        public List<LwTaskPriorityInfo> Priorities { get; set; } = new List<LwTaskPriorityInfo>();
    }
}
