/*
 * Code-behind for a WPF user control whose content lives entirely in its XAML; the constructor
 * only loads that markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Server.Implementation.UI
{
    /// <summary>
    /// Interaction logic for AdditionalButtons.xaml
    /// </summary>
    public partial class AdditionalButtons : UserControl
    {
        public AdditionalButtons()
        {
            InitializeComponent();
        }
    }
}
