using System;

namespace Melnotro.Edp.UI.Controls.ComponentHealth
{
    /// <summary>
    /// One issue the library health service found in a component.
    /// </summary>
    public class ComponentIssue
    {
        public ComponentIssue(string name, string title, string description, string details, string level)
        {
            Name = name;
            Title = title;
            Description = description;
            Details = details;
            // A level the client does not know is Unknown.
            Level = Enum.TryParse(level, true, out ComponentIssueLevel parsed) ? parsed : ComponentIssueLevel.Unknown;
        }

        public string Name { get; }

        public string Title { get; }

        public string Description { get; }

        public string Details { get; }

        public ComponentIssueLevel Level { get; }
    }
}
