/*
 * Hosts the folders tab as a user control and, through IView, exposes itself as the content to
 * display.
 */
using System.Windows;
using System.Windows.Controls;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Interfaces;

namespace VaultExplorer.Wpf.Views
{
    public partial class FoldersTabView : UserControl, IView
    {
        public FoldersTabView()
        {
            InitializeComponent();
        }

        public object ViewContent => this;
    }
}
