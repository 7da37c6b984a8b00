// Stand-in for VaultExplorer.Common.Interfaces.UI.IMainVaultExplorerServerDialog: the vault explorer dialog the host shows.
using System;
using VaultExplorer.Common.Wpf.EventArguments;
using VaultExplorer.Common.Wpf.Interfaces;

namespace VaultExplorer.Common.Interfaces.UI
{
    public interface IMainVaultExplorerServerDialog
    {
        bool IsCompactMode { get; }

        bool ModalResult { get; set; }

        bool Visible { get; set; }

        IMainViewModel GetMainViewModel();

        event EventHandler<KeyDownEventArgs> CustomKeyDown;

        event EventHandler VisibleChanged;
    }
}
