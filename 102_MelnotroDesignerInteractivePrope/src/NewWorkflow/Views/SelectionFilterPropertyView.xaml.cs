/*
 * Code-behind for the view that CommonInitializer pairs with SelectionFilterPropertyViewModel; the
 * constructor only builds the layout declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels;
using DevExpress.Xpf.Editors;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for SelectionFilterPropertyView.xaml
    /// </summary>
    public partial class SelectionFilterPropertyView
    {
        public SelectionFilterPropertyView()
        {
            InitializeComponent();
        }
    }
}
