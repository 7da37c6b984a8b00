/*
 * Code-behind for a XAML-defined Decorator that carries the HasCustomReadOnlyBehavior attribute;
 * its constructor only loads the markup via InitializeComponent.
 */
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for NetEditorView.xaml
    /// </summary>
    [HasCustomReadOnlyBehavior]
    public partial class NetEditorView : Decorator
    {
        public NetEditorView()
        {
            InitializeComponent();
        }
    }
}
