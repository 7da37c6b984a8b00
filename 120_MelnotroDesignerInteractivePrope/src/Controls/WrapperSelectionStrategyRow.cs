using DevExpress.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;

namespace Melnotro.Designer.InteractiveProperties.Views.Controls
{
    /// <summary>
    /// This is to hack an ancesotr class <see cref="SelectionStrategyRow"/> not doing 
    /// any selection reset after calling DataSourceReset event which results in rare 
    /// focus lose of the wrapper columns preview grid after DataSourceReset is called.
    /// This is NOT a fix for the focus lose, but restores focus if the grid is selected
    /// by the mouse click.
    /// </summary>
    public class WrapperSelectionStrategyRow : SelectionStrategyRow
    {
        public WrapperSelectionStrategyRow(GridViewBase view) : base(view)
        {
        }

        /// <summary>
        /// The base method is not called, so selection survives a data source reset, and calling it
        /// would bring back the reset the summary describes.
        /// </summary>
        protected override void OnDataSourceResetCore()
        {
            // do NOT RESET Selection here
        }
    }
}
