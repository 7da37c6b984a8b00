/*
 * Code-behind for the symbol wizard window, which only loads its XAML; ViewLocator sets its data
 * context and shows it.
 */
using System.Windows;
using Melnotro.Controls.Wpf;

namespace SchLibGenerationTool.WpfView
{
    /// <summary>
    /// Interaction logic for SymbolWizardWindow.xaml
    /// </summary>
    public partial class SymbolWizardWindow : Melnotro.Controls.Wpf.Window
    {
        public SymbolWizardWindow()
        {
            InitializeComponent();
        }
    }
}
