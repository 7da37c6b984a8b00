namespace Melnotro.PCB.Dialogs.HealthCheckIssuesDialog.Models
{
    /// <summary>
    /// One row of the health-check issues dialog: a category's description and its issue count.
    /// </summary>
    public class HealthCheckIssueCategoryModel
    {
        public HealthCheckIssueCategoryModel(string description, int issuesCount)
        {
            Description = description;
            IssuesCount = issuesCount;
        }

        public string Description { get; }

        public int IssuesCount { get; }
    }
}
