// Stand-in for the host's Melnotro.ConstraintsManager.Validation.Interfaces.IValidationConclusion: one finding of a validation.
using System.Collections.Generic;
using Melnotro.ConstraintsManager.Abstractions.DataModel;

namespace Melnotro.ConstraintsManager.Validation.Interfaces
{
    public interface IValidationConclusion
    {
        ConclusionKind Kind { get; }

        ValidationKind ValidationKind { get; }

        string Description { get; }

        /// <summary>The constraint or rule the finding is about.</summary>
        object Object { get; }

        IEnumerable<IValidationConclusion> InternalConclusions { get; }
    }
}
