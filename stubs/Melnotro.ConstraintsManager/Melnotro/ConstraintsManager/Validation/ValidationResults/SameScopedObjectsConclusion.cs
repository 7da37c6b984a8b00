// Stand-in for the host's Melnotro.ConstraintsManager.Validation.ValidationResults.SameScopedObjectsConclusion: two rules with the same scopes.
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Validation.Interfaces;

namespace Melnotro.ConstraintsManager.Validation.ValidationResults
{
    public class SameScopedObjectsConclusion : ValidationConclusion
    {
        public SameScopedObjectsConclusion(ConclusionKind kind, ValidationKind validationKind, string description,
            object obj, object obj2, string scopes) : base(kind, validationKind, description, obj)
        {
            Object2 = obj2;
            Scopes = scopes;
        }

        public object Object2 { get; }

        /// <summary>The scopes both rules apply to, as text.</summary>
        public string Scopes { get; }
    }
}
