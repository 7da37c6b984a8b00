/*
 * Summarizes a component's health report for the indicator: Update gathers the issues of every
 * area, counts them, and takes the most serious level, relying on ComponentIssueLevel running from
 * least to most serious.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;

namespace Melnotro.Edp.UI.Controls.ComponentHealth
{
    /// <summary>
    /// What the health indicator shows: the most serious level among the issues, and how many there are.
    /// </summary>
    public class ComponentHealthIndicatorData : NotifyPropertyChangedBase
    {
        private ComponentIssueLevel level;
        private int issuesCount;

        public ComponentIssueLevel Level
        {
            get => level;
            private set => Set(ref level, value);
        }

        public int IssuesCount
        {
            get => issuesCount;
            private set => Set(ref issuesCount, value);
        }

        public void Update(IList<ComponentIssuesInfo> componentIssues)
        {
            // A null report is treated as having no issues.
            var issues = componentIssues?.SelectMany(area => area.Issues).ToList() ?? new List<ComponentIssue>();
            IssuesCount = issues.Count;
            // Max throws on an empty list, so no issues gives Unknown; issues at Info and Error
            // give Error.
            Level = issues.Count == 0 ? ComponentIssueLevel.Unknown : issues.Max(issue => issue.Level);
        }
    }
}
