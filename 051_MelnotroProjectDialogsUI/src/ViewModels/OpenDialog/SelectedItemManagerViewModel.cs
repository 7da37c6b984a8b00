/*
 * Holds the open dialog's current selection and turns it into actions. Each command checks the
 * runtime type of Entity, then routes projects to IDialogCommands or raises OpenManagedFolder or
 * OpenLocalFolder for folders. Setting Entity also notifies IsManagedProjectSelected and
 * IsEnabledOpenProjectCopy, since both are computed from it.
 */
using System;
using System.Windows.Input;

using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.LocalEntities;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities;
using Melnotro.Controls.Wpf;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog
{
    public class SelectedItemManagerViewModel : NotifyPropertyChangedBase, ISelectedItemManagerViewModel
    {
        private readonly IDialogCommands dialogCommands;        
        /// <summary>
        /// May hold any view model, but only ProjectViewModel, SharedProjectViewModel,
        /// LocalProjectViewModel, FolderViewModel and LocalFolderViewModel lead to an action.
        /// </summary>
        private NotifyPropertyChangedBase entity;

        public SelectedItemManagerViewModel(IDialogCommands dialogCommands)
        {                       
            this.dialogCommands = dialogCommands;

            // Only OpenCommand has a can-execute check. The other commands run for any selection
            // and ignore unsupported types themselves.
            OpenCommand = new SimpleCommand(OpenSelected, CanOpenSelected);
            OpenToCustomPathCommand = new SimpleCommand(OpenSelectedToCustomPath);
            CloneCommand = new SimpleCommand(CloneSelected);
            ExternalCloneCommand = new RelayCommand<MenuItem>(ExternalCloneSelected);
        }       

        //Event for opening folder in managed data panel
        public event EventHandler OpenManagedFolder;

        //Event for opening folder in local data panel
        public event EventHandler OpenLocalFolder;

        public NotifyPropertyChangedBase Entity
        {
            get { return entity; }
            set { SetAndNotifyChangedProperties(ref entity, value, nameof(Entity), nameof(IsManagedProjectSelected), nameof(IsEnabledOpenProjectCopy)); }
        }        

        public bool IsManagedProjectSelected
        {
            get { return Entity is ProjectViewModel || Entity is SharedProjectViewModel; }
        }

        /// <summary>
        /// Fixed value: this manager always reports OpenProject mode.
        /// </summary>
        public OpenDialogMode DialogMode
        {
            get { return OpenDialogMode.OpenProject; }
        }

        public ICommand OpenCommand { get; }

        public ICommand OpenToCustomPathCommand { get; }

        public ICommand CloneCommand { get; }     

        public ICommand ExternalCloneCommand { get; }

        /// <summary>
        /// True only for ProjectViewModel, although OpenSelectedToCustomPath also accepts
        /// SharedProjectViewModel.
        /// </summary>
        public bool IsEnabledOpenProjectCopy
        {
            get { return Entity is ProjectViewModel; }
        }

        /// <summary>
        /// Folders are opened by raising an event for the owning panel, not through dialogCommands;
        /// with no subscriber nothing happens.
        /// </summary>
        private void OpenSelected()
        {
            switch (Entity)
            {
                case ProjectViewModel project:
                    dialogCommands.OpenProject(project);
                    break;
                case LocalProjectViewModel localProject:
                    dialogCommands.OpenProject(localProject);
                    break;
                case FolderViewModel _:
                    OpenManagedFolder?.Invoke(this, new EventArgs());
                    break;
                case LocalFolderViewModel _:
                    OpenLocalFolder?.Invoke(this, new EventArgs());
                    break;
                case SharedProjectViewModel sharedProject:
                    dialogCommands.OpenProject(sharedProject);
                    break;
            }
        }

        /// <summary>
        /// Matches the five types handled by OpenSelected; a null or other entity disables the
        /// command.
        /// </summary>
        private bool CanOpenSelected()
        {
            return IsManagedProjectSelected || Entity is LocalProjectViewModel || Entity is FolderViewModel ||
                   Entity is LocalFolderViewModel;
        }

        private void OpenSelectedToCustomPath()
        {
            if (Entity is ProjectViewModel project)
            {
                dialogCommands.OpenProjectToCustomPath(project);
            }
            else if (Entity is SharedProjectViewModel sharedProject)
            {
                dialogCommands.OpenProjectToCustomPath(sharedProject);
            }
        }

        /// <summary>
        /// Both clone forms apply only to ProjectViewModel; any other selection is ignored without
        /// feedback.
        /// </summary>
        private void CloneSelected()
        {
            if (!(Entity is ProjectViewModel project)) return;
            dialogCommands.CloneProject(project);
        }

        /// <summary>
        /// The menu item arrives as the RelayCommand's parameter and is forwarded unchanged.
        /// </summary>
        private void ExternalCloneSelected(MenuItem workflowMenuItem)
        {
            if (!(Entity is ProjectViewModel project)) return;
            dialogCommands.ExternalCloneProject(workflowMenuItem, project);
        }
    }
}
