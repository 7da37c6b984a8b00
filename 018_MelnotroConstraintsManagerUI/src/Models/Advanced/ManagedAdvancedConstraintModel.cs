using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.UI.Models.Rules;
using Melnotro.ConstraintsManager.Validation.Interfaces;

namespace Melnotro.ConstraintsManager.UI.Models.Advanced
{
    /// <summary>
    /// A rule of a design row as the advanced grid lists it: the design page keeps it, so its cells are not edited here.
    /// </summary>
    public class ManagedAdvancedConstraintModel : AdvancedConstraintModel
    {
        public ManagedAdvancedConstraintModel(IConstraintData source, IEditingService editingService,
            IValidationService validationService, Violation.IViolationService violationService, BaseRule baseRule)
            : base(source, editingService, validationService, violationService, baseRule)
        {
        }

        public override bool IsManaged => true;
    }
}
