/*
 * Holds the state that a mechanical layer selector view binds to: a title, tree rows, column
 * definitions, an updating flag, and apply and cancel commands. Every settable property writes
 * through the base Set. The parameterless constructor leaves all fields at their defaults, so the
 * collections and title stay null until a caller assigns them.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Melnotro.Common.Dialogs.FabricationDialog.ViewModels;
using Melnotro.Controls.Wpf;

namespace Melnotro.PCB.Dialogs.FabricationDialog.ViewModels
{
    public class GerberMachanicalLayerSelectorViewModel : NotifyPropertyChangedBase
    {
        private string title;
        /// <summary>
        /// Exposed as IsUpdating. Nothing in this class reads or changes it, so its meaning depends
        /// on whoever sets it.
        /// </summary>
        private bool isUpdating;

        /// <summary>
        /// Rows and columns are separate collections, so a caller filling the tree must assign
        /// both.
        /// </summary>
        private ObservableItemsCollection<TreeViewControlRow> treeViewData;
        private ObservableCollection<TreeViewControlColumn> treeViewColumnData;
        private ICommand applyCommand;
        private ICommand cancelCommand;

        public string Title
        {
            get { return title; }
            set { Set(ref title, value); }
        }

        public ObservableItemsCollection<TreeViewControlRow> TreeViewData
        {
            get { return treeViewData; }
            set { Set(ref treeViewData, value); }
        }

        public ObservableCollection<TreeViewControlColumn> TreeViewColumnData
        {
            get { return treeViewColumnData; }
            set { Set(ref treeViewColumnData, value); }
        }

        public bool IsUpdating
        {
            get { return isUpdating; }
            set { Set(ref isUpdating, value); }
        }

        public ICommand ApplyCommand
        {
            get
            {
                // Built on first access and cached in the field, so every read returns the same
                // command instance.
                return applyCommand ?? (applyCommand = new SimpleCommand(
                                                           () => { }));
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                // Follows the same lazy caching as ApplyCommand, and the command is created only
                // when a binding or caller first reads it.
                return cancelCommand ?? (cancelCommand = new SimpleCommand(
                                                           () => { }));
            }
        }

        public GerberMachanicalLayerSelectorViewModel()
        {
        }
    }
}
