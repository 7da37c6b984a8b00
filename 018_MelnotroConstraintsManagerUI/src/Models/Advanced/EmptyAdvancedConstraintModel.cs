using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Validation.Interfaces;

namespace Melnotro.ConstraintsManager.UI.Models.Advanced
{
    /// <summary>
    /// The last row of the advanced grid, where a new rule is added; it holds no constraint and is never dragged.
    /// </summary>
    public class EmptyAdvancedConstraintModel : AdvancedConstraintModel
    {
        public EmptyAdvancedConstraintModel(IEditingService editingService, IValidationService validationService,
            Violation.IViolationService violationService)
            : base(null, editingService, validationService, violationService)
        {
        }

        public override bool IsCustomModel => true;
    }
}
