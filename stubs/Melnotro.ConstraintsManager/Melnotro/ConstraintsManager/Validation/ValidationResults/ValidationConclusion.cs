// Stand-in for the host's Melnotro.ConstraintsManager.Validation.ValidationResults.ValidationConclusion: a finding as validation makes it.
using System.Collections.Generic;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Validation.Interfaces;

namespace Melnotro.ConstraintsManager.Validation.ValidationResults
{
    public class ValidationConclusion : IValidationConclusion
    {
        public ValidationConclusion(ConclusionKind kind, ValidationKind validationKind, string description, object obj)
        {
            Kind = kind;
            ValidationKind = validationKind;
            Description = description;
            Object = obj;
        }

        public ConclusionKind Kind { get; }

        public ValidationKind ValidationKind { get; }

        public string Description { get; }

        public object Object { get; }

        public List<IValidationConclusion> InternalConclusions { get; } = new List<IValidationConclusion>();

        IEnumerable<IValidationConclusion> IValidationConclusion.InternalConclusions => InternalConclusions;
    }
}
