/*
 * Code-behind for the empty polygon pour preview; the constructor only loads its XAML markup.
 */
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.PolygonPourPreview
{
    /// <summary>
    /// Interaction logic for PreviewNoneView.xaml
    /// </summary>
    public partial class PreviewNoneView
    {
        public PreviewNoneView()
        {
            InitializeComponent();
        }
    }
}
