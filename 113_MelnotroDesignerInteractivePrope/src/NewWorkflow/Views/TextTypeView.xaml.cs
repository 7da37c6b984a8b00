/*
 * A WPF Decorator view with no code-behind logic; it only builds its XAML-declared content.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for TextTypeView.xaml
    /// </summary>
    public partial class TextTypeView : Decorator
    {
        public TextTypeView()
        {
            // Builds the single child tree before the view is used.
            InitializeComponent();
        }
    }
}
