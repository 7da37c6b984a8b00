/*
 * Contract for the top-level view model. It holds the content views and the current one, a UI
 * theme name, a loaded flag and a command proxy manager. Unlike content views, its LoadData
 * returns nothing to await.
 */
using Melnotro.Controls.Wpf;
using Melnotro.VariantManager.Contracts.Services;

namespace Melnotro.VariantManager.UI.ViewModels
{
    public interface IMainViewModel
    {
        string CurrentUiTheme { get; set; }

        bool IsLoaded { get; set; }
        
        IContentViewModel CurrentView { get; set; }

        ObservableCollectionEx<IContentViewModel> Views { get; }
        ICommandProxyManager CommandProxy { get; }

        void LoadData();

        void UnloadData();
    }
}
