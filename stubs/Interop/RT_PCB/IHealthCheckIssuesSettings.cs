// Stand-in for the host's interop interface RT_PCB.IHealthCheckIssuesSettings.
namespace RT_PCB
{
    public interface IHealthCheckIssuesSettings
    {
        int GetState_GetIssuesCategoriesCount();
        IHealthCheckIssueCategory GetState_GetIssueCategory(int index);
        string GetState_IssuesDescription();
        string GetState_IssuesNote();
        string GetState_MainCommandName();
        string GetState_AdditionalCommandName();
        bool GetState_IsAdditionalCommandAvailable();
        void RunMainCommand();
        void RunAdditionalCommand();
    }
}
