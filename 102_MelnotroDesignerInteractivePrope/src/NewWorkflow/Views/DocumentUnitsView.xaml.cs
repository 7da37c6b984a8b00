/*
 * Code-behind for the document units view, holding no logic beyond building the layout declared in
 * its XAML markup.
 */
using System.ComponentModel;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels;
using DevExpress.Xpf.Editors;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for DocumentUnitsView.xaml
    /// </summary>
    public partial class DocumentUnitsView
    {
        public DocumentUnitsView()
        {
            // InitializeComponent, generated from the XAML, creates the child elements and
            // bindings; without it the control stays empty.
            InitializeComponent();
        }
    }
}
