// Stand-in for the host's Melnotro.ConstraintsManager.Validation.ValidationResults.OverlappingClassMemberConclusion: two scopes sharing members.
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Implementation.Scopes;
using Melnotro.ConstraintsManager.Validation.Interfaces;

namespace Melnotro.ConstraintsManager.Validation.ValidationResults
{
    public class OverlappingClassMemberConclusion : ValidationConclusion
    {
        public OverlappingClassMemberConclusion(ConclusionKind kind, string description, object obj,
            BaseScopeData scope1, BaseScopeData scope2) : base(kind, ValidationKind.OverlappingClassMember, description, obj)
        {
            Scope1 = scope1;
            Scope2 = scope2;
        }

        public BaseScopeData Scope1 { get; }

        public BaseScopeData Scope2 { get; }
    }
}
