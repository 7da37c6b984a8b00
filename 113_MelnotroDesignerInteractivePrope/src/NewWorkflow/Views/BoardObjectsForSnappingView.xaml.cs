/*
 * Code-behind for the snapping objects view. Its constructor only builds the content declared in
 * XAML and adds no state, handlers or settings storage.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardHealthCheck;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    public partial class BoardObjectsForSnappingView : Decorator
    {
        public BoardObjectsForSnappingView()
        {
            InitializeComponent();
        }
    }
}
