/*
 * Extends a breadcrumb step with a drop-down of child folders that is filled lazily. Setting
 * IsOpened to true on a step with sub-items fetches the folder content from the navigator once and
 * replaces the placeholder with one menu item per child. Later opens reuse that list, and each
 * item opens its folder through the same navigator.
 */
using System.Windows.Controls;
using Melnotro.Controls.Wpf;
using VaultExplorer.Common.Classes;
using VaultExplorer.Wpf.Converters;

namespace VaultExplorer.Wpf.ViewModels
{
    public class BreadcrumbWithSubItemsViewModel : BreadcrumbViewModel
    {
        #region Static fields

        /// <summary>
        /// One placeholder item, shared by every instance; its command can never execute, so the
        /// menu item shows as disabled.
        /// </summary>
        private static MenuItem loadingMenuItem = new MenuItem
        {
            Command = new SimpleCommand(() => { }, () => false),
            Header = "Loading..."
        };

        #endregion

        #region Private fields

        private bool isLoaded;

        private bool isOpened;

        #endregion

        #region Public Properties

        public ObservableCollectionEx<MenuItem> Items { get; }

        public bool HasSubItems { get; }

        public bool IsOpened
        {
            get
            {
                return isOpened;
            }

            set
            {
                // Steps without sub-items ignore the setter, so IsOpened stays false for them;
                // closing keeps the loaded items.
                if (!HasSubItems)
                    return;
                isOpened = value;
                if (value != false)
                    LoadItems();
            }
        }

        #endregion

        #region Constructors

        public BreadcrumbWithSubItemsViewModel(BreadrampsNavigator navigator, string name, bool hasSubItems)
            : this(navigator, null, name, hasSubItems)
        {
        }

        public BreadcrumbWithSubItemsViewModel(BreadrampsNavigator navigator, VaultFolderWrapper folder, bool hasSubItems)
            : this(navigator, folder, null, hasSubItems)
        {
            // Only folder-backed steps start with the placeholder; a name-only step starts empty.
            Items.Add(loadingMenuItem);
        }

        private BreadcrumbWithSubItemsViewModel(BreadrampsNavigator navigator, VaultFolderWrapper folder, string name, bool hasSubItems)
            : base(navigator, folder, name)
        {
            isLoaded = false;
            Items = new ObservableCollectionEx<MenuItem>();
            HasSubItems = hasSubItems;
        }
        #endregion

        #region Methods

        private void LoadItems()
        {
            if(isLoaded)
                return;
            // The flag is set before the fetch, so reopening never requests the content again.
            isLoaded = true;
            var folders = BreadrampsNavigator.GetFolderContent(Folder);
            using (Items.DeclareSuppressChangeEventsBlock())
            {
                Items.Clear();
                foreach (var folder in folders)
                {
                    // Each loop iteration's lambda captures its own folder variable, so every item
                    // opens the folder it shows.
                    Items.Add(new MenuItem
                    {
                        Header = folder.Hrid,
                        Command = new SimpleCommand(() => BreadrampsNavigator.OpenFolder(folder))
                    });
                }
            }
        }

        #endregion
    }
}
