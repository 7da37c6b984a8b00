// Stand-in for the tasks service's push message Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Events.LwTaskDashboardNotificationEvent.
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum;

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Events
{
    public class LwTaskDashboardNotificationEvent
    {
        /// <summary>The managed project the dashboard belongs to.</summary>
        public string Guid { get; set; }
        public LwTaskEntityType EntityType { get; set; }
        public LwTaskNotificationEvent TaskEvent { get; set; }
    }
}
