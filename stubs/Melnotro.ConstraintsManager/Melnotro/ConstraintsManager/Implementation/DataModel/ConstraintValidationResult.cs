// Stand-in for the host's Melnotro.ConstraintsManager.Implementation.DataModel.ConstraintValidationResult: the findings about a constraint and its rule.
using System.Collections.Generic;
using System.Linq;
using Melnotro.ConstraintsManager.Validation.Interfaces;

namespace Melnotro.ConstraintsManager.Implementation.DataModel
{
    public class ConstraintValidationResult
    {
        public ConstraintValidationResult(IEnumerable<IValidationConclusion> constraintResults, IEnumerable<IValidationConclusion> ruleResults)
        {
            Conclusions = (constraintResults ?? Enumerable.Empty<IValidationConclusion>())
                .Concat(ruleResults ?? Enumerable.Empty<IValidationConclusion>()).ToList();
        }

        public IReadOnlyList<IValidationConclusion> Conclusions { get; }
    }
}
