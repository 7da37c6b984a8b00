namespace Melnotro.Edp.UI.Controls.HarnessCovering
{
    /// <summary>One kind of issue that items of a harness covering have, as the covering's issue list shows it.</summary>
    public class HarnessCoveringIssue
    {
        public HarnessCoveringIssue(HarnessCoveringIssueType issueType)
        {
            IssueType = issueType;
        }

        public HarnessCoveringIssueType IssueType { get; }
    }
}
