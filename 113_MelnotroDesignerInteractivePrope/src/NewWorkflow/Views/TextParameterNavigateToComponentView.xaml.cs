/*
 * A WPF Decorator view that adds no logic of its own; the constructor builds its XAML-declared
 * content.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for TextParameterNavigateToComponentView.xaml
    /// </summary>
    public partial class TextParameterNavigateToComponentView : Decorator
    {
        public TextParameterNavigateToComponentView()
        {
            // Must run first so the markup's named elements exist before use.
            InitializeComponent();
        }
    }
}
