using System;
using Melnotro.ConstraintsManager.Abstractions.DataModel;

namespace InteractiveProperties.Providers.CM.DataModel.Wrappers
{
    /// <summary>
    /// One row of the validation results: a finding, or a group of findings that folds.
    /// </summary>
    public interface IValidationWrapper
    {
        ConclusionKind Kind { get; }

        string Description { get; }

        bool IsGroup { get; }

        bool IsExpanded { get; set; }

        /// <summary>A finding of a folded group is hidden.</summary>
        bool Hidden { get; }

        event EventHandler<bool> ExpandedChanged;

        void NavigateToRule();
    }
}
