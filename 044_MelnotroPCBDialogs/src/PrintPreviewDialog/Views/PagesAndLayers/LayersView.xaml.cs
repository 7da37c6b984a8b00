/*
 * Code-behind for the layers view; it only loads the content defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.Common.Dialogs.FabricationDialog.Helpers;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews;
using TreeListViewItem = Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews.TreeListViewItem;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Views.PagesAndLayers
{
    public partial class LayersView
    {
        public LayersView()
        {
            InitializeComponent();
        }
    }
}
