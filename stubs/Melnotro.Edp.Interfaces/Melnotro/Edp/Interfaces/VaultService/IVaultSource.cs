// Stand-in for the host's Melnotro.Edp.Interfaces.VaultService.IVaultSource: a view model that shows where its objects come from.
namespace Melnotro.Edp.Interfaces.VaultService
{
    public interface IVaultSource
    {
        void BeginUpdate();

        void EndUpdate();
    }
}
