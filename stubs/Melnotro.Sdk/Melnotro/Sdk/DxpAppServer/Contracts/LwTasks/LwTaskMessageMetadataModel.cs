// Stand-in for the tasks service's model Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.LwTaskMessageMetadataModel.
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks
{
    public class LwTaskMessageMetadataModel
    {
        public List<LwTaskMentionModel> Mentions { get; set; }
    }
}
