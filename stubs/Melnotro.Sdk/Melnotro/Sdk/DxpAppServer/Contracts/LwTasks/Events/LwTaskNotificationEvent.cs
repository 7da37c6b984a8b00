// Stand-in for the tasks service's event Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Events.LwTaskNotificationEvent: what happened to one task.
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum;

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Events
{
    public class LwTaskNotificationEvent
    {
        public string Guid { get; set; }
        public LwTaskNotificationEventType Event { get; set; }
        public LwTaskModel Task { get; set; }
        public LwTaskMessageModel Message { get; set; }
        public LwTaskMessageNotificationEventType? MessageEventType { get; set; }
    }
}
