// Stand-in for the host's interop interface RT_PCB.IHealthCheckIssueCategory.
namespace RT_PCB
{
    public interface IHealthCheckIssueCategory
    {
        THealthCheckId GetState_Identity();
        int GetState_IssuesCount();
    }
}
