/*
 * Code-behind for the primitive solder mask view; it only loads the XAML.
 */
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.SolderMask
{
    public partial class PrimitiveSolderMaskView
    {
        public PrimitiveSolderMaskView()
        {
            InitializeComponent();
        }
    }
}
