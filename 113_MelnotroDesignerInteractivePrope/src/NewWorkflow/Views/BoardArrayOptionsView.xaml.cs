/*
 * Code-behind whose constructor only builds the board array options content declared in XAML.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class BoardArrayOptionsView : Decorator
{
    public BoardArrayOptionsView()
    {
        InitializeComponent();
    }
}
