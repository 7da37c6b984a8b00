// Stand-in for the host's Melnotro.ConstraintsManager.Validation.Interfaces.IValidationService: validates the constraints document.
namespace Melnotro.ConstraintsManager.Validation.Interfaces
{
    public interface IValidationService
    {
        void ValidateConstraint(Abstractions.IConstraintData constraint, ValidationKind kind);

        /// <summary>The findings of the last validation about a constraint or rule data.</summary>
        System.Collections.Generic.IReadOnlyList<IValidationConclusion> GetValidationResults(object dataObject);
    }
}
