/*
 * Passes the canvas's loading state on, and raises the canvas's loading changes again with this
 * control as the sender.
 */
using System;
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    /// <summary>
    /// Interaction logic for PropertiesCollectionView.xaml
    /// </summary>
    public partial class PropertiesCollectionView : UserControl
    {
        public PropertiesCollectionView()
        {
            InitializeComponent();
            PropertiesCanvasView.IsLoadingChanged += (sender, e) => IsLoadingChanged?.Invoke(this, e);
        }

        public event EventHandler IsLoadingChanged;

        public bool IsLoading => PropertiesCanvasView.IsLoading;
    }
}
