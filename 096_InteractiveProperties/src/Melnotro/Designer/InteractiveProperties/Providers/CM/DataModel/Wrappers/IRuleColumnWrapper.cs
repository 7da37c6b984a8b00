using System;

namespace Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel.Wrappers
{
    /// <summary>
    /// A column of the design constraints grid: a rule type's group, or one rule of it.
    /// </summary>
    public interface IRuleColumnWrapper
    {
        string Name { get; }

        bool IsGroup { get; }

        bool IsExpanded { get; set; }

        bool IsVisible { get; set; }

        /// <summary>A rule of a folded group is hidden.</summary>
        bool Hidden { get; }

        event EventHandler<bool> ExpandedChanged;

        event EventHandler<bool> VisibilityChanged;
    }
}
