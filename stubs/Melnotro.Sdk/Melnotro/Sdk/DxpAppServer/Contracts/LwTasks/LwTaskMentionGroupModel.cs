// Stand-in for the tasks service's model Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.LwTaskMentionGroupModel.

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks
{
    public class LwTaskMentionGroupModel
    {
        public string Id { get; set; }
    }
}
