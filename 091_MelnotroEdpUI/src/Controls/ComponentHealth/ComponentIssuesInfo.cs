using System.Collections.Generic;

namespace Melnotro.Edp.UI.Controls.ComponentHealth
{
    /// <summary>
    /// The issues of one area of a component's health report.
    /// </summary>
    public class ComponentIssuesInfo
    {
        public ComponentIssuesInfo(string name, string title, ComponentIssue[] issues)
        {
            Name = name;
            Title = title;
            Issues = issues;
        }

        public string Name { get; }

        public string Title { get; }

        public IReadOnlyList<ComponentIssue> Issues { get; }
    }
}
