// Stand-in for the tasks service's model Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.LwTaskMentionModel.
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum;

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks
{
    public class LwTaskMentionModel
    {
        public LwTaskMentionType MentionType { get; set; }
        public LwTaskUserModel User { get; set; }
        public LwTaskMentionGroupModel Group { get; set; }
        public string OriginalText { get; set; }
    }
}
