/*
 * Code-behind for a Decorator view; InitializeComponent in the constructor loads its XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.TextFontType;

public partial class TextTrueTypeView : Decorator
{
    public TextTrueTypeView()
    {
        InitializeComponent();
    }
}
