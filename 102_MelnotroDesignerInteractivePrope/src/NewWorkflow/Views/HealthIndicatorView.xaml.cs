/*
 * Code-behind for the health indicator view; its constructor only builds the element tree declared
 * in the matching XAML.
 */
using System.ComponentModel;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for HealthIndicatorView.xaml
    /// </summary>
    public partial class HealthIndicatorView
    {
        public HealthIndicatorView()
        {
            InitializeComponent();
        }
    }
}
