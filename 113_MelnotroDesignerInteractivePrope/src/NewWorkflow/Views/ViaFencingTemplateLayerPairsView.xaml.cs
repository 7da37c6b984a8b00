/*
 * Code-behind for a XAML view whose constructor only calls InitializeComponent to build its
 * content from the markup.
 */
using System.Windows.Controls.Primitives;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;

public partial class ViaFencingTemplateLayerPairsView
{
    public ViaFencingTemplateLayerPairsView()
    {
        InitializeComponent();
    }
}
