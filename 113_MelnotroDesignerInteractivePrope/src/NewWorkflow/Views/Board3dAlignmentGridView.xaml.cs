/*
 * Code-behind whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class Board3dAlignmentGridView
{
    public Board3dAlignmentGridView()
    {
        InitializeComponent();
    }
}
