/*
 * Turns a choice made in the choose-project dialog into a ChosenProject, stores it as the main
 * dialog service's Result and then closes the dialog. Three OpenProject overloads take a managed
 * project, a local project view model or a bare file path, and the path overload looks the project
 * up through the local projects provider. The copy, custom-path and clone members throw
 * InvalidOperationException, which matches the OpenOnly mode that the selection manager reports
 * for this dialog.
 */
using System;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Mappers;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.LocalEntities;
using ChosenProject = Melnotro.ProjectDialogs.Interfaces.Dto.ChosenProject;

namespace Melnotro.ProjectDialogs.UI.ViewModels.ChooseDialog
{
    public class DialogCommands : IDialogCommands
    {
        private readonly IMainDialogService dialogService;
        private readonly ILocalProjectsProvider localProjectsProvider;
        private readonly IProjectTypeMapper projectTypeMapper;


        public DialogCommands(IMainDialogService dialogService,
                              ILocalProjectsProvider localProjectsProvider,
                              IProjectTypeMapper projectTypeMapper)
        {
            this.dialogService = dialogService;
            this.localProjectsProvider = localProjectsProvider;
            this.projectTypeMapper = projectTypeMapper;
        }

        public void OpenProject(IManagedProject project)
        {
            // A managed project gives no Path, and its ProjectType is copied as it is rather than
            // passed through the type mapper.
            dialogService.Result = new ChosenProject
                                       {
                                           Guid = project.Guid,
                                           Name = project.Name,
                                           Type = project.ProjectType
                                       };
            // Result is assigned before Close in each overload, so it is already set when the
            // dialog closes.
            dialogService.Close();
        }


        public void OpenProject(LocalProjectViewModel project)
        {
            // Guid comes from the Dto's ManagedProjectGuid, not from the view model itself, and
            // the Type enum is turned into a string by the mapper.
            dialogService.Result = new ChosenProject
                                       {
                                           Path = project.Path,
                                           Guid = project.Dto.ManagedProjectGuid,
                                           Name = project.Name,
                                           Type = projectTypeMapper.ToString(project.Type)
                                       };
            dialogService.Close();
        }


        public void OpenProject(string projectPath)
        {
            // Name, guid and type come from the provider's lookup, while Path keeps the string
            // exactly as it was passed in.
            var project = localProjectsProvider.GetProjectByPath(projectPath);
            dialogService.Result = new ChosenProject
                                       {
                                           Path = projectPath,
                                           Guid = project.ManagedProjectGuid,
                                           Name = project.Name,
                                           Type = projectTypeMapper.ToString(project.Type)
                                       };
            dialogService.Close();
        }

        public void OpenProject(IManagedProject project, string workingCopyDir)
        {
            throw new InvalidOperationException();
        }

        public void OpenProjectToCustomPath(IManagedProject project)
        {
            throw new InvalidOperationException();
        }

        public void CloneProject(IManagedProject project)
        {
            throw new InvalidOperationException();
        }

        public void ExternalCloneProject(MenuItem workflowMenuItem, IManagedProject project)
        {
            throw new InvalidOperationException();
        }
    }
}
