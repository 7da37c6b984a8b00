/*
 * Builds the context menu for a managed project row and runs its actions against the project
 * currently selected through the selected-item manager. The constructor fixes the menu layout
 * once: Navigate, the two clone entries (created only in Edit mode), and the two copy-link
 * entries. Each time the menu opens, MenuOpening asks the RCS menu manager for the state of each
 * external clone entry, then shows either the external Clone submenu or the plain Clone item. The
 * navigate and copy actions build links from the active connection and the project's Guid, and do
 * nothing when the selection is not a ProjectViewModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes.Utils;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.Common.Menu;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities;
using MenuItem = Melnotro.ProjectDialogs.Interfaces.Dto.MenuItem;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane
{
    public class ManagedProjectContextMenuViewModel : IContextMenuViewModel
    {
        private readonly IRcsMenuManager rcsMenuManager;
        private readonly ISelectedItemManagerViewModel selectedItemManager;
        private readonly IMainDialogService mainDialogService;
        private readonly IActiveConnectionProvider activeConnectionProvider;

        private readonly MenuItemViewModel cloneMenuItem;
        private readonly MenuItemViewModel cloneExMenuItem;
        private readonly List<MenuItemViewModel> cloneExSubMenuItems;

        public ObservableCollectionEx<MenuItemViewModelBase> MenuItems { get; } = new ObservableCollectionEx<MenuItemViewModelBase>();

        public ManagedProjectContextMenuViewModel(IRcsMenuManager rcsMenuManager, ISelectedItemManagerViewModel selectedItemManager, IMainDialogService mainDialogService, IActiveConnectionProvider activeConnectionProvider)
        {
            this.rcsMenuManager = rcsMenuManager;
            this.selectedItemManager = selectedItemManager;
            this.mainDialogService = mainDialogService;
            this.activeConnectionProvider = activeConnectionProvider;

            MenuOpeningCommand = new SimpleCommand(MenuOpening);
            NavigateCommand = new SimpleCommand(OnNavigate);
            CopyLinkCommand = new SimpleCommand(OnCopyLink);
            CopyDxpLinkCommand = new SimpleCommand(OnCopyDxpLink);

            var navigateMenuItem = new MenuItemViewModel("Navigate", NavigateCommand);
            var copyDxpLinkMenuItem = new MenuItemViewModel("Copy Dxp Link", CopyDxpLinkCommand);
            var copyLinkMenuItem = new MenuItemViewModel("Copy Link", CopyLinkCommand);

            if (selectedItemManager.DialogMode == OpenDialogMode.Edit)
            {
                // In Edit mode two Clone entries exist: a plain one bound to the manager's clone
                // command, and a command-less parent that holds the external clone entries as its
                // submenu.
                cloneMenuItem = new MenuItemViewModel("Clone", selectedItemManager.CloneCommand);
                cloneExMenuItem = new MenuItemViewModel("Clone", command: null);

                var cloneExternalMenuItems = rcsMenuManager.GetRcsMenuItemsByTreeId("MNManagedProjectCloneExternal");
                // Each RCS DTO is wrapped in a view model that keeps the DTO as its third
                // argument. Its command passes that same DTO to ExternalCloneCommand, and
                // MenuOpening later casts it back to MenuItem to query its state.
                cloneExSubMenuItems = cloneExternalMenuItems.Select(mi => new MenuItemViewModel(mi.Header, new SimpleCommand(() => selectedItemManager.ExternalCloneCommand.Execute(mi)), mi)).ToList();
                cloneExMenuItem.SubMenuItems.AddRangeSuppressChangeEvents(cloneExSubMenuItems);
            }

            MenuItems.AddRangeSuppressChangeEvents(new MenuItemViewModelBase[] {
                navigateMenuItem,
                new MenuItemSeparatorViewModel(),
                cloneMenuItem,
                cloneExMenuItem,
                new MenuItemSeparatorViewModel(),
                copyLinkMenuItem,
                copyDxpLinkMenuItem});
        }

        public ICommand MenuOpeningCommand { get; }
        public ICommand NavigateCommand { get; }
        public ICommand CopyLinkCommand { get; }
        public ICommand CopyDxpLinkCommand { get; }

        private void MenuOpening()
        {
            var viewModel = selectedItemManager.Entity as ProjectViewModel;
            // cloneExSubMenuItems is null outside Edit mode, so this check also guards the clone
            // entries, which were never created there.
            if (viewModel == null || cloneExSubMenuItems == null)
            {
                return;
            }

            var itemPath = viewModel.ParamsForExternalClone;

            foreach (var item in cloneExSubMenuItems)
            {
                // The state is evaluated for the selected project's external-clone parameters.
                // Visibility is always applied, but the header is replaced only when the entry is
                // shown.
                var getStateCmdTask = rcsMenuManager.RcsMenuItemProcessGetState((MenuItem)item.Dto, itemPath);

                item.IsVisible = getStateCmdTask.IsVisible;
                if (getStateCmdTask.IsVisible)
                {
                    item.Header = getStateCmdTask.Header;
                }
            }

            // Exactly one Clone entry stays visible. For example, if both external entries report
            // hidden, the submenu is hidden and the plain Clone is shown; if either is visible,
            // only the submenu appears.
            cloneExMenuItem.IsVisible = cloneExSubMenuItems.Any(mi => mi.IsVisible);
            cloneMenuItem.IsVisible = !cloneExMenuItem.IsVisible;
        }

        private void OnNavigate()
        {
            var viewModel = selectedItemManager.Entity as ProjectViewModel;
            if (viewModel == null)
            {
                return;
            }

            // Starts a process on the project's page URL, built as the connection's UI base plus
            // "/Projects/{Guid}#releases".
            ProcessHelper.SafeStartProcess($"{activeConnectionProvider.GetProjectUIUrl()}/Projects/{viewModel.Guid}#releases");
        }

        private void OnCopyLink()
        {
            var viewModel = selectedItemManager.Entity as ProjectViewModel;
            if (viewModel == null)
            {
                return;
            }

            // This is the same page link as Navigate, but without the releases fragment. It is
            // placed on the clipboard as Unicode text.
            string projectLink = $"{activeConnectionProvider.GetProjectUIUrl()}/Projects/{viewModel.Guid}";
            Clipboard.SetData(DataFormats.UnicodeText, projectLink);
        }

        private void OnCopyDxpLink()
        {
            var viewModel = selectedItemManager.Entity as ProjectViewModel;
            if (viewModel == null)
            {
                return;
            }

            // The DXP link carries the server's Guid as VaultGUID and the project's Guid, plus a
            // fixed OpenedFrom marker.
            string projectDxpLink = $"DXP://WorkspaceManager:OpenProject_URL?VaultGUID={activeConnectionProvider.GetServerGuid()}&ProjectGUID={viewModel.Guid}&OpenedFrom=OpenProjectDialog";
            Clipboard.SetData(DataFormats.UnicodeText, projectDxpLink);
        }
    }
}
