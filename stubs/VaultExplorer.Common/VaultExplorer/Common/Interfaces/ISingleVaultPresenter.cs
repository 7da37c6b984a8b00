// Stand-in for VaultExplorer.Common.Interfaces.ISingleVaultPresenter: the presenter behind the vault explorer dialog.
using VaultExplorer.Common.Wpf.Interfaces;

namespace VaultExplorer.Common.Interfaces
{
    public interface ISingleVaultPresenter
    {
        IMainViewModel MainViewModel { get; set; }

        void RefreshVaultList();
    }
}
