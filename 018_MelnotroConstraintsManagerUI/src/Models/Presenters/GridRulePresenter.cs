using System.Collections.Generic;
using Melnotro.ConstraintsManager.UI.Models.Rules;

namespace Melnotro.ConstraintsManager.UI.Models.Presenters
{
    /// <summary>The rules of a row as the grid's cells show them.</summary>
    public class GridRulePresenter
    {
        public GridRulePresenter(IReadOnlyList<BaseRule> rules)
        {
            Rules = rules;
        }

        public IReadOnlyList<BaseRule> Rules { get; }
    }
}
