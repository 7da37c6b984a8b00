/*
 * Code-behind for a Decorator view whose constructor loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.TextFontType;

public partial class TextStrokeTypeView : Decorator
{
    public TextStrokeTypeView()
    {
        InitializeComponent();
    }
}
