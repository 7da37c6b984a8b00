// Stand-in for VaultExplorer.ServerConnection.Wpf.Views.ServerLoginView: an empty login panel.
using System.Windows.Controls;

namespace VaultExplorer.ServerConnection.Wpf.Views
{
    public class ServerLoginView : UserControl
    {
    }
}
