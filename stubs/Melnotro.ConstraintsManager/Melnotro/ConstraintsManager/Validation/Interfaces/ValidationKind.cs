// Stand-in for the host's Melnotro.ConstraintsManager.Validation.Interfaces.ValidationKind: what a validation conclusion found; the Display name is its message class.
using System.ComponentModel.DataAnnotations;

namespace Melnotro.ConstraintsManager.Validation.Interfaces
{
    public enum ValidationKind
    {
        [Display(Name = "Expression")]
        Expression,
        [Display(Name = "Same object with different values")]
        SameObjectWithDifferentValues,
        [Display(Name = "Duplicate rules")]
        DuplicateRules,
        [Display(Name = "Overlapping class member")]
        OverlappingClassMember,
        [Display(Name = "Dead scope")]
        DeadScope
    }
}
