namespace Melnotro.SystemBOM
{
    /// <summary>The issue level set for one BOM check.</summary>
    public class BomCheckIssueLevel
    {
        public string CheckId { get; set; }
        public IssueLevel IssueLevel { get; set; }
    }
}
