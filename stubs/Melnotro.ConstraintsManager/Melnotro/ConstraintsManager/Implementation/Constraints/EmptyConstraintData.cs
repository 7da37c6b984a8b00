// Stand-in for the host's Melnotro.ConstraintsManager.Implementation.Constraints.EmptyConstraintData: "no constraint set", chosen to unlink one.
using System.Collections.Generic;
using System.Linq;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Abstractions.DataModel;

namespace Melnotro.ConstraintsManager.Implementation.Constraints
{
    public class EmptyConstraintData : IConstraintData
    {
        public string Identity => string.Empty;

        public IEnumerable<IRuleData> Rules => Enumerable.Empty<IRuleData>();

        public IScopeGroupData ScopeGroup => null;
    }
}
