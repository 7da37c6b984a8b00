/*
 * View model for a reuse item held in a file-based source. It builds the item's context menu and
 * routes place, delete, properties and save-to-server actions to its data provider, passing a
 * model's data file path. Place, CanPlace and Delete use CurrentModel, while saving and properties
 * use the first entry of ModelList.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.DesignReuse.Contracts;
using Melnotro.DesignReuse.Contracts.Enums;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;
using Melnotro.DesignReuse.Contracts.Interfaces.Services;
using Melnotro.DesignReuse.UI.Properties;

namespace Melnotro.DesignReuse.UI.ViewModels
{
    public class LocalReuseItemViewModel : BaseReuseItemViewModel
    {
        private IDesignReuseUIService DesignReuseUIService { get; }

        public LocalReuseItemViewModel(IReuseItem reuseItem, IReuseItemsProvider dataProvider, IDesignReuseUIService designReuseUiService)
            : base(reuseItem, dataProvider)
        {
            // The command is enabled only when CanSaveToServer returns true.
            SaveToServerCommand = new SimpleCommand(SaveToServer, CanSaveToServer);

            // eCong is chosen by DXP.Edms.IsConnectedToWorkspace and stored as the Tag of the save
            // menu item.
            var eCong = DXP.Edms.IsConnectedToWorkspace() ? ConnectionType.WorkspaceServer : ConnectionType.TeamServer;
            MenuItems.Add(new MenuItem {Header = Resources.PlaceText, Command = PlaceAsSnippetCommand });
            MenuItems.Add(new MenuItem { Header = Resources.PlaceAsBlockText, Command = PlaceAsBlockCommand });
            MenuItems.Add(new MenuItem { Header = Resources.EditPropertiesText, Command = PropertiesCommand });
            MenuItems.Add(new MenuItem { Header = Resources.SaveToServerText, Command = SaveToServerCommand, Tag = eCong});
            MenuItems.Add(new Separator());
            MenuItems.Add(new MenuItem { Header = Resources.DeleteText, Command = DeleteCommand });
            this.DesignReuseUIService = designReuseUiService;
        }

        public ICommand SaveToServerCommand { get; }

        protected override void PlaceAsSnippet()
        {
            // The last argument is false here and true in PlaceAsBlock; that flag is the only
            // difference between the two placements.
            this.DataProvider.PlaceSnippet(CurrentModel?.DataFullFileName, string.Empty, string.Empty, false);
        }

        protected override void PlaceAsBlock()
        {
            this.DataProvider.PlaceSnippet(CurrentModel?.DataFullFileName, string.Empty, string.Empty, true);
        }

        protected override bool CanPlace()
        {
            // With no current model, a null path is passed, and the provider decides the answer.
            return this.DataProvider.CanPlaceSnippet(CurrentModel?.DataFullFileName);
        }

        private void SaveToServer()
        {
            this.DataProvider.SaveSnippetToServer(Name, Description, ModelList.FirstOrDefault().DataFullFileName);
        }

        private bool CanSaveToServer()
        {
            // Saving needs at least one of the two reuse features available for the logged-in
            // vault, and at least one model to take the file from.
            var vault = Utils.GetLoggedinVault();
            if (!Utils.IsReuseBlocksFeatureAvailable(vault) && !Utils.IsReuseSnippetsFeatureAvailable(vault))
                return false;

            return ModelList.Any();
        }

        protected override void Delete()
        {
            // The item is identified only by its file path; the first argument is passed as null.
            this.DataProvider.DeleteReuseItem(null, CurrentModel?.DataFullFileName);
        }

        protected override void ShowProperties()
        {
            DesignReuseUIService.ShowSnippetPropertiesDialog(Name, ReuseItem.Description, ModelList.FirstOrDefault().DataFullFileName, this.DataProvider);
        }
    }
}
