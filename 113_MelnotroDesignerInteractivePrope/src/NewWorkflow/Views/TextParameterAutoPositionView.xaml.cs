/*
 * A WPF Decorator view whose code-behind only builds the content declared in its XAML markup.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for TextParameterAutoPositionView.xaml
    /// </summary>
    public partial class TextParameterAutoPositionView : Decorator
    {
        public TextParameterAutoPositionView()
        {
            // Creates the child elements; named fields are null until it returns.
            InitializeComponent();
        }
    }
}
