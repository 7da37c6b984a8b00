// Stand-in for VaultExplorer.Common.Wpf.Interfaces.IMainViewModel: the vault explorer's main view model.
namespace VaultExplorer.Common.Wpf.Interfaces
{
    public interface IMainViewModel
    {
        string Name { get; set; }
    }
}
