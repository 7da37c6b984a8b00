// Stand-in for the tasks service's model Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.LwTaskUserModel.

namespace Melnotro.Sdk.DxpAppServer.Contracts.LwTasks
{
    public class LwTaskUserModel
    {
        public string Id { get; set; }
    }
}
