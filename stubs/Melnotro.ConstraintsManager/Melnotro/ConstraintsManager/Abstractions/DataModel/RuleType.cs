// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.DataModel.RuleType: the kinds of rule.
using System.ComponentModel.DataAnnotations;

namespace Melnotro.ConstraintsManager.Abstractions.DataModel
{
    public enum RuleType
    {
        [Display(Name = "Clearance")]
        Clearance
    }
}
