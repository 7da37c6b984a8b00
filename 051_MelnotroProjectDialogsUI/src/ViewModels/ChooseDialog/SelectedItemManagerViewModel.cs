/*
 * Tracks the item selected in the choose dialog and exposes one OpenCommand that acts on it
 * according to its type. Managed and local projects go to IDialogCommands, which records the
 * result and closes the dialog. Managed and local folders instead raise OpenManagedFolder or
 * OpenLocalFolder for listeners to handle. The copy and clone commands throw
 * InvalidOperationException, and DialogMode is fixed at OpenOnly.
 */
using System;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Annotations;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.LocalEntities;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities;

namespace Melnotro.ProjectDialogs.UI.ViewModels.ChooseDialog
{
    [UsedImplicitly]
    public class SelectedItemManagerViewModel : NotifyPropertyChangedBase, ISelectedItemManagerViewModel
    {
        private readonly IDialogCommands dialogCommands;

        /// <summary>
        /// Can hold any view model, but only four types make OpenCommand usable.
        /// </summary>
        private NotifyPropertyChangedBase entity;


        public SelectedItemManagerViewModel(IDialogCommands dialogCommands)
        {
            this.dialogCommands = dialogCommands;

            // CanOpenSelected is the command's guard, so OpenCommand is enabled only when Entity
            // is one of the four types that OpenSelected handles.
            OpenCommand = new SimpleCommand(OpenSelected, CanOpenSelected);
        }


        public NotifyPropertyChangedBase Entity
        {
            get { return this.entity; }
            set { Set(ref this.entity, value); }
        }
        public OpenDialogMode DialogMode => OpenDialogMode.OpenOnly;

        public ICommand OpenCommand { get; }

        public ICommand OpenToCustomPathCommand => throw new InvalidOperationException();

        public ICommand CloneCommand => throw new InvalidOperationException();

        public ICommand ExternalCloneCommand => throw new InvalidOperationException();

        /// <summary>
        /// This property has no setter and no initializer, so it always reads false.
        /// </summary>
        public bool IsEnabledOpenProjectCopy { get; }


        /// <summary>
        /// When the selected managed folder is to be opened
        /// </summary>
        public event EventHandler OpenManagedFolder;

        /// <summary>
        /// When the selected local folder is to be opened
        /// </summary>
        public event EventHandler OpenLocalFolder;

        private void OpenSelected()
        {
            // A null or unsupported Entity matches no case, and nothing happens.
            switch (this.Entity)
            {
                case ProjectViewModel project:
                    this.dialogCommands.OpenProject(project);
                    break;

                case LocalProjectViewModel localProject:
                    this.dialogCommands.OpenProject(localProject);
                    break;

                case FolderViewModel _:
                    OpenManagedFolder?.Invoke(this, new EventArgs());
                    break;

                case LocalFolderViewModel _:
                    OpenLocalFolder?.Invoke(this, new EventArgs());
                    break;
            }
        }


        private bool CanOpenSelected()
        {
            return this.Entity is ProjectViewModel
                   || this.Entity is LocalProjectViewModel
                   || this.Entity is FolderViewModel
                   || this.Entity is LocalFolderViewModel;
        }
    }
}
