/*
 * Main vault explorer user control that creates its server login view before loading its XAML and
 * returns itself as the view content.
 */
using System.Windows.Controls;
using Melnotro;
using VaultExplorer.Common.Wpf.Interfaces;

namespace VaultExplorer.Wpf.Views
{
    public partial class MainView : UserControl, IWpfView
    {
        public MainView()
        {
            ServerLoginView = new ServerConnection.Wpf.Views.ServerLoginView();
            InitializeComponent();
        }


        public object ViewContent { get { return this; } }
    }
}
