/*
 * Backs the list of model implementations shown for a schematic component, with add, edit and
 * delete commands that act on the component's first data object and on the selected model. The add
 * menu is rebuilt from the model types reported by the first data object, leaving out excluded
 * names, and each menu item passes its model type to the add command. Each add, edit or delete
 * runs between BeginUpdate and EndUpdate on the owning component view model. Add and edit then
 * report a presented dialog to the representation service. Items is taken lazily from the
 * component's Models and is dropped by ClearItems, so the next read fetches it again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchModelsCollectionViewModel : NotifyPropertyChangedBase
    {
        private readonly SchComponentViewModel viewModel;
        private readonly IViewRepresentationService viewRepresentationService;
        private readonly RelayCommand addItemCommand;
        private readonly RelayCommand editItemCommand;
        private readonly RelayCommand deleteItemCommand;
        private SchModelWrapperCollection items;
        /// <summary>
        /// Model type names skipped when the add menu is built; the match is exact and
        /// case-sensitive.
        /// </summary>
        private readonly string[] excludedModels = { "PCB3DLib" };

        public SchModelsCollectionViewModel(SchComponentViewModel viewModel, IViewRepresentationService viewRepresentationService)
            : base()
        {
            this.viewModel = viewModel;
            this.viewRepresentationService = viewRepresentationService;
            // Add is always enabled, and the model type to add arrives as the menu item's command
            // parameter rather than through CurrentItem.
            addItemCommand = new RelayCommand(AddImplementation, (object parameter) => true, nameof(AddItemCommand), viewModel);
            editItemCommand = new RelayCommand(EditItem, CanEditItem, nameof(EditItemCommand), viewModel);
            deleteItemCommand = new RelayCommand(DeleteItem, CanDeleteItem, nameof(DeleteItemCommand), viewModel);
            AddImplementationCommands = new System.Collections.ObjectModel.ObservableCollection<MenuItem>();
            // The command fields and the menu collection must already exist here, because
            // ReloadModelTypes clears and then fills that collection.
            ReloadModelTypes();
        }

        public SchModelWrapper CurrentItem
        {
            get => currentItem;
            set
            {
                currentItem = value;
                // Raises WPF's RequerySuggested so that commands listening to it can re-check
                // CanExecute, which edit and delete base on the selection.
                CommandManager.InvalidateRequerySuggested();
                OnPropertyChanged(nameof(CurrentItem));
            }
        }
        private SchModelWrapper currentItem;

        /// <summary>
        /// The collection is cached after the first non-null read and then no longer follows later
        /// changes to viewModel.Models until ClearItems resets it.
        /// </summary>
        public SchModelWrapperCollection Items => items ??= viewModel?.Models;
        /// <summary>
        /// True only when the selected model's type data exists and reports IsSupported; a null
        /// anywhere on that path gives false.
        /// </summary>
        public bool IsItemEditable => (CurrentItem?.TypeData)?.IsSupported == true;

        public System.Collections.ObjectModel.ObservableCollection<MenuItem> AddImplementationCommands { get; }

        public ICommand AddItemCommand => addItemCommand;
        public ICommand EditItemCommand => editItemCommand;
        public ICommand DeleteItemCommand => deleteItemCommand;

        public void ReloadModelTypes()
        {
            AddImplementationCommands.Clear();
            // Only the first data object's model types are offered, and the menu stays empty when
            // there is no data object or it has no types.
            var modelTypes = viewModel.DataObjects?.FirstOrDefault()?.ModelTypes;
            if (modelTypes is null)
            {
                return;
            }

            foreach (var item in modelTypes)
            {
                if (excludedModels.Contains(item.Name))
                {
                    continue;
                }
                var menuItem = new MenuItem()
                {
                    Header = item.Description,
                    Command = addItemCommand,
                    CommandParameter = item
                };
                AddImplementationCommands.Add(menuItem);
            }
        }

        public void NotifyPropertiesChanged()
        {
            OnPropertyChanged(nameof(Items));
            Items?.NotifyPropertiesChanged();
        }

        public void SuspendCommands()
        {
            addItemCommand.Suspend();
            editItemCommand.Suspend();
            deleteItemCommand.Suspend();
        }

        public void ResumeCommands()
        {
            addItemCommand.Resume();
            editItemCommand.Resume();
            deleteItemCommand.Resume();
        }

        public void ClearItems()
        {
            items?.ClearSelectedItems();
            items = null;
        }

        /// <summary>
        /// The suppression block is added to the caller's list before cleanup, so its IDisposable
        /// is left for the caller to dispose. Unlike ClearItems, this keeps the items field.
        /// </summary>
        public void DisposeItems(List<IDisposable> suppressionList)
        {
            if (suppressionList is not null && items is not null)
            {
                suppressionList.Add(items.DeclareSuppressChangeEventsBlock());
            }
            items?.Cleanup();
        }

        private void AddImplementation(object parameter)
        {
            if (parameter is not SchModelTypeData modelType)
            {
                return;
            }

            viewModel?.BeginUpdate();
            try
            {
                // The new implementation is created on the first data object only, even when
                // several are selected.
                var dataObject = viewModel?.DataObjects?.FirstOrDefault();
                if (dataObject is null)
                {
                    return;
                }

                if (dataObject.CreateNewImplementation(modelType) != null)
                {
                    // Picks the first model whose type name matches while ignoring case. The
                    // selection is deferred to SystemIdle so it runs after pending dispatcher
                    // work, and it falls back to the first item when nothing matched.
                    var item = Items?.FirstOrDefault(model => string.Equals(modelType.Name, model.TypeData.Name, StringComparison.OrdinalIgnoreCase));
                    Application.Current?.Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new Action(() => { CurrentItem = item ?? Items?.FirstOrDefault(); }));
                }
            }
            finally
            {
                viewModel?.EndUpdate();
            }

            // Not reached when there was no data object, because the return inside the try exits
            // after EndUpdate. It runs whether or not an implementation was created.
            viewRepresentationService.ViewModelDialogPresented(viewModel);
        }

        private bool CanDeleteItem(object param)
        {
            return CurrentItem?.Implementation is not null;
        }

        private void DeleteItem(object parameter)
        {
            if (CurrentItem != null)
            {
                viewModel?.BeginUpdate();
                try
                {
                    CurrentItem.DeleteImplementation();
                }
                finally
                {
                    viewModel?.EndUpdate();
                }
            }
        }

        private bool CanEditItem(object parameter)
        {
            // Editing needs both a supported type and an existing implementation, while deletion
            // needs only the implementation.
            return IsItemEditable && CurrentItem?.Implementation is not null;
        }

        private void EditItem(object parameter)
        {
            if (CurrentItem != null)
            {
                viewModel?.BeginUpdate();
                try
                {
                    CurrentItem.EditImplementation();
                }
                finally
                {
                    viewModel?.EndUpdate();
                }
                viewRepresentationService.ViewModelDialogPresented(viewModel);
            }
        }

    }
}
