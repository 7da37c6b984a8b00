using Melnotro.Controls.Wpf;

namespace Melnotro.ConstraintsManager.UI.Models.Presenters
{
    /// <summary>The constraint set cell of a row with no set linked.</summary>
    public class DesignConstraintSetEmptyPresenter : NotifyPropertyChangedBase
    {
        public static DesignConstraintSetEmptyPresenter Empty { get; } = new DesignConstraintSetEmptyPresenter();
    }
}
