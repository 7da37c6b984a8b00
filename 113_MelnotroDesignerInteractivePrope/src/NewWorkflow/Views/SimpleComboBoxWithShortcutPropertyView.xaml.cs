/*
 * A WPF Decorator view with no code-behind behaviour; its constructor builds the XAML-declared
 * child content.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for SimpleComboBoxWithShortcutPropertyView.xaml
    /// </summary>
    public partial class SimpleComboBoxWithShortcutPropertyView : Decorator
    {
        public SimpleComboBoxWithShortcutPropertyView()
        {
            // Until this call returns, the view has no child content and named fields are null.
            InitializeComponent();
        }
    }
}
