/*
 * Builds the rows of a two-level validation list and keeps each row's folding state. Flatten walks
 * the findings, yielding each top finding and then its direct inner findings, and passes the top
 * row to each inner row as its group. An inner row is hidden while its group row is folded, so
 * setting IsExpanded on a group row changes what its inner rows report through Hidden.
 * ExpandedChanged tells listeners to read it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations;
using Melnotro.ConstraintsManager.Validation.Interfaces;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace InteractiveProperties.Providers.CM.DataModel.Wrappers
{
    /// <summary>
    /// A finding of the document's validation; one with inner findings is a group row above them.
    /// </summary>
    public class ValidationWrapper : BaseWrapper<IValidationConclusion>, IValidationWrapper
    {
        private readonly ValidationWrapper group;
        private readonly IConstraintsManagerEntity entity;
        private bool isExpanded;

        private ValidationWrapper(IValidationConclusion conclusion, ValidationWrapper group, IConstraintsManagerEntity entity)
            : base(conclusion)
        {
            this.group = group;
            this.entity = entity;
        }

        /// <summary>
        /// The rows of the findings in order, each group followed by its inner findings.
        /// </summary>
        public static IEnumerable<IValidationWrapper> Flatten(IEnumerable<IValidationConclusion> conclusions, IConstraintsManagerEntity entity)
        {
            // The iterator is lazy and makes new wrappers on every enumeration, so folding state
            // lives only on the rows of one pass.
            foreach (var conclusion in conclusions)
            {
                var row = new ValidationWrapper(conclusion, null, entity);
                yield return row;
                // Only one level of nesting becomes rows; a missing inner list counts as empty.
                foreach (var inner in conclusion.InternalConclusions ?? Enumerable.Empty<IValidationConclusion>())
                    yield return new ValidationWrapper(inner, row, entity);
            }
        }

        public ConclusionKind Kind => WrappedObject.Kind;

        public string Description => WrappedObject.Description;

        /// <summary>
        /// True only when the inner list exists and holds at least one finding.
        /// </summary>
        public bool IsGroup => WrappedObject.InternalConclusions?.Any() == true;

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (isExpanded == value)
                    return;

                isExpanded = value;
                NotifyPropertyChanged(nameof(IsExpanded));
                ExpandedChanged?.Invoke(this, value);
            }
        }

        public bool Hidden => group != null && !group.IsExpanded;

        public event EventHandler<bool> ExpandedChanged;

        public void NavigateToRule() => entity.NavigateToRule(WrappedObject.Object);
    }
}
