// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.IConstraintData: one constraint.
using System.Collections.Generic;
using Melnotro.ConstraintsManager.Abstractions.DataModel;

namespace Melnotro.ConstraintsManager.Abstractions
{
    public interface IConstraintData
    {
        string Identity { get; }

        IEnumerable<IRuleData> Rules { get; }

        IScopeGroupData ScopeGroup { get; }
    }
}
