// Stand-in for the tasks service's model Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.LwTaskWithMessagesModel.
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks
{
    public class LwTaskWithMessagesModel
    {
        public LwTaskModel Task { get; set; }
        public List<LwTaskMessageModel> Messages { get; set; } = new List<LwTaskMessageModel>();
    }
}
