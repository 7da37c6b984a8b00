using Melnotro.ConstraintsManager.UI.Models.Rules;

namespace Melnotro.ConstraintsManager.UI.Models.Presenters
{
    /// <summary>A cell value that shows a rule; the grid publishes the rule of such a selected cell.</summary>
    public interface IDisplayValue
    {
        BaseRule Rule { get; }

        /// <summary>True when the rule gives the cell no value.</summary>
        bool IsEmpty { get; }
    }
}
