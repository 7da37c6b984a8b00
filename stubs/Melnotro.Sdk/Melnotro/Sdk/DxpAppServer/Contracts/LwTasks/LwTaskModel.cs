// Stand-in for the tasks service's model Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.LwTaskModel.
using System;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum;

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks
{
    public class LwTaskModel
    {
        public string Guid { get; set; }
        public string Hrid { get; set; }
        public int TaskNumber { get; set; }
        public string Name { get; set; }
        public string MainEntityGuid { get; set; }
        public string ThreadGuid { get; set; }
        public LwTaskStatus Status { get; set; }
        public LwTaskPriority Priority { get; set; }
        public LwTaskUserModel Assignee { get; set; }
        public DateTime CreatedAt { get; set; }
        public LwTaskUserModel CreatedBy { get; set; }
        public DateTime LastModifiedAt { get; set; }
        public LwTaskUserModel LastModifiedBy { get; set; }
    }
}
