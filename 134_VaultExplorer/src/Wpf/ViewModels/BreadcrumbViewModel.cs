/*
 * Represents one breadcrumb step: a display name plus a command that asks the shared navigator to
 * open the step's folder.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using VaultExplorer.Common.Classes;

namespace VaultExplorer.Wpf.ViewModels
{
    public class BreadcrumbViewModel
    {
        protected BreadrampsNavigator BreadrampsNavigator { get; }

        protected VaultFolderWrapper Folder { get; }

        public string Name { get; }

        public ICommand Command { get; }

        public bool IsEnabled => Folder != null;

        public BreadcrumbViewModel(BreadrampsNavigator navigator, VaultFolderWrapper folder, string name = null)
        {
            BreadrampsNavigator = navigator;
            Folder = folder;
            // The name falls back to the folder's Hrid and stays null when neither is given; a
            // step without a folder reports IsEnabled false.
            Name = name ?? folder?.Hrid;
            Command = new SimpleCommand(Open);
        }

        private void Open()
        {
            BreadrampsNavigator.OpenFolder(Folder);
        }
    }
}
