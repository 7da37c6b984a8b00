// Stand-in for the host's Melnotro.ConstraintsManager.Validation.ValidationResults.DeadScopeConclusion: a scope that the board does not have.
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Implementation.Scopes;
using Melnotro.ConstraintsManager.Validation.Interfaces;

namespace Melnotro.ConstraintsManager.Validation.ValidationResults
{
    public class DeadScopeConclusion : ValidationConclusion
    {
        public DeadScopeConclusion(ConclusionKind kind, string description, object obj, BaseScopeData scope)
            : base(kind, ValidationKind.DeadScope, description, obj)
        {
            Scope = scope;
        }

        public BaseScopeData Scope { get; }
    }
}
