/*
 * Code-behind for the empty "no preview" polygon pour view; the constructor only loads the XAML
 * markup.
 */
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.PolygonPourPreview
{
    /// <summary>
    /// Interaction logic for NoPreviewNoneView.xaml
    /// </summary>
    public partial class NoPreviewNoneView
    {
        public NoPreviewNoneView()
        {
            InitializeComponent();
        }
    }
}
