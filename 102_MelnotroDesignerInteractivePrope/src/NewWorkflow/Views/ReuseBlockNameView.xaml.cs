/*
 * Code-behind for the reuse block name view, tagged with HasCustomReadOnlyBehavior; its
 * constructor only builds the XAML-declared layout.
 */
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for ReuseBlockNameView.xaml
    /// </summary>
    [HasCustomReadOnlyBehavior]
    public partial class ReuseBlockNameView
    {
        public ReuseBlockNameView()
        {
            InitializeComponent();
        }
    }
}
