using System.Windows.Controls;

namespace Melnotro.LayerStackManager.UI.Controls.BoardSectionGraphics
{
    /// <summary>
    /// An item of the board render that a click can select: a section or one of its layers.
    /// </summary>
    public abstract class BaseItemRenderer : Canvas
    {
    }
}
