// Stand-in for the host's Melnotro.Controls.Wpf.PanelProperties: the properties panel control (its children docked as in a DockPanel), with attached flags that mark the elements a panel search looks at.
using System.Windows;

namespace Melnotro.Controls.Wpf
{
    public class PanelProperties : System.Windows.Controls.DockPanel
    {
        public string HelpURL { get; set; }

        public bool UseExtendedPanel { get; set; }

        public bool CatchKeysEnabled { get; set; }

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
