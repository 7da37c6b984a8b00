/*
 * Draws nothing itself; it only points its default style key at its own type, so a theme style
 * supplies everything.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls;

public class PasteMaskExpansion : UserControl
{
    static PasteMaskExpansion()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(PasteMaskExpansion),
            new FrameworkPropertyMetadata(typeof(PasteMaskExpansion)));
    }
}
