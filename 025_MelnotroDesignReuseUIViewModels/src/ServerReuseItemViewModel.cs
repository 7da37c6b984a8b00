/*
 * A reuse item stored in a server vault. The constructor fills its context menu with commands
 * whose actions are the overrides here. Each override forwards to the data provider, identifying
 * the item by the vault, item and revision guids taken from the underlying server object.
 */
using System.Windows.Controls;
using Melnotro.DesignReuse.Contracts.Interfaces;
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;
using Melnotro.DesignReuse.UI.Properties;

namespace Melnotro.DesignReuse.UI.ViewModels
{
    /// <summary>
    /// Item from a server vault: a snippet is placed from its cached file, a reuse block through
    /// its item revision.
    /// </summary>
    public class ServerReuseItemViewModel : BaseReuseItemViewModel
    {
        public ServerReuseItemViewModel(IReuseItem reuseItem, IReuseItemsProvider dataProvider)
            : base(reuseItem, dataProvider)
        {
            // The separator sets Delete apart from the place and edit commands.
            MenuItems.Add(new MenuItem { Header = Resources.PlaceText, Command = PlaceAsSnippetCommand });
            MenuItems.Add(new MenuItem { Header = Resources.PlaceAsBlockText, Command = PlaceAsBlockCommand });
            MenuItems.Add(new MenuItem { Header = Resources.EditPropertiesText, Command = PropertiesCommand });
            MenuItems.Add(new Separator());
            MenuItems.Add(new MenuItem { Header = Resources.DeleteText, Command = DeleteCommand });
        }

        /// <summary>
        /// The cast assumes the reuse item given to the constructor implements IServerObject; any
        /// other item throws when an action runs.
        /// </summary>
        private IServerObject ServerObject => (IServerObject)ReuseItem;

        protected override void PlaceAsSnippet() => Place(false);

        protected override void PlaceAsBlock() => Place(true);

        /// <summary>
        /// The menu command decides placeAsBlock, while IsSingleModel decides which provider call
        /// is made. So both menu items can reach either branch, and the flag is simply passed
        /// through.
        /// </summary>
        private void Place(bool placeAsBlock)
        {
            if (IsSingleModel)
            {
                DataProvider.PlaceSnippet(CurrentModel.DataFullFileName, ServerObject.VaultGuid, ServerObject.ItemRevisionGuid, placeAsBlock);
            }
            else
            {
                DataProvider.PlaceReuseBlock(ServerObject.ItemGuid, ServerObject.ItemRevisionGuid, placeAsBlock);
            }
        }

        protected override bool CanPlace()
        {
            // This check follows the same IsSingleModel branch as Place, so whether the command is
            // enabled matches the call that Place would make.
            return IsSingleModel ? DataProvider.CanPlaceSnippet(CurrentModel.DataFullFileName) : DataProvider.CanPlaceReuseBlock();
        }

        protected override void Delete()
        {
            // The name is passed along with the guid, for the provider's use.
            DataProvider.DeleteReuseItem(ServerObject.ItemGuid, Name);
        }

        protected override void ShowProperties()
        {
            DataProvider.EditReuseItem(ServerObject.ItemRevisionGuid);
        }
    }
}
