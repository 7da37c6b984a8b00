// Stand-in for the host's Melnotro.Controls.Wpf.PanelProperties: attached flags that mark the elements a panel search looks at.
using System.Windows;

namespace Melnotro.Controls.Wpf
{
    public static class PanelProperties
    {
        /// <summary>An element whose text the search matches and highlights.</summary>
        public static readonly DependencyProperty ElementSearchable = DependencyProperty.RegisterAttached(
            "ElementSearchable", typeof(bool), typeof(PanelProperties), new PropertyMetadata(false));

        /// <summary>Set to false on an element whose children the search skips.</summary>
        public static readonly DependencyProperty AcceptElementChildrenWhileTraversingVisualTree = DependencyProperty.RegisterAttached(
            "AcceptElementChildrenWhileTraversingVisualTree", typeof(bool), typeof(PanelProperties), new PropertyMetadata(true));

        /// <summary>Set on an element while it matches the search text.</summary>
        public static readonly DependencyProperty IsHighlighted = DependencyProperty.RegisterAttached(
            "IsHighlighted", typeof(bool), typeof(PanelProperties), new PropertyMetadata(false));
    }
}
