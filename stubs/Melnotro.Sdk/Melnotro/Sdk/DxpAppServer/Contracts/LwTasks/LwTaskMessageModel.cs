// Stand-in for the tasks service's model Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.LwTaskMessageModel.
using System;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum;

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks
{
    public class LwTaskMessageModel
    {
        public string Guid { get; set; }
        public LwTaskMessageType MessageType { get; set; }
        public string Text { get; set; }
        public DateTime CreatedAt { get; set; }
        public LwTaskUserModel CreatedBy { get; set; }
        public DateTime LastModifiedAt { get; set; }
        public LwTaskUserModel LastModifiedBy { get; set; }
        public LwTaskMessageMetadataModel Metadata { get; set; }
    }
}
