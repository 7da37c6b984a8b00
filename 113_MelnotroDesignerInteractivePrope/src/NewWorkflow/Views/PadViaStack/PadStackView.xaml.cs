/*
 * Code-behind for the pad stack view; its constructor just loads the markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.PadViaStack
{
    public partial class PadStackView
    {
        public PadStackView()
        {
            InitializeComponent();
        }
    }
}
