namespace Melnotro.ConstraintsManager.UI.Views.Controls
{
    /// <summary>
    /// The tab control of the editor's pages.
    /// </summary>
    public class TabControlEx : Melnotro.Controls.Wpf.TabControl
    {
    }
}
