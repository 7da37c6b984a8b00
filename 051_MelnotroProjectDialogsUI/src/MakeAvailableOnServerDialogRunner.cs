/*
 * Runs the dialog that makes a local project available on the server. A view model resolved once
 * per runner is seeded from the caller's paths, repository settings and optional validator, then
 * bound to a new dialog. The view model's MakeProjectAvailable event is what turns the result
 * true; cancelling, failing the protocol check or an exception returns false. Exceptions are shown
 * as an error instead of being thrown. After a true return, the read-only properties expose the
 * values the user settled on, read live from the same view model.
 */
using System;
using System.Collections.Generic;
using Melnotro.ProjectDialogs.Interfaces;
using Autofac;
using Melnotro.Dxp.Classes;
using Melnotro.ProjectDialogs.UI;
using Melnotro.Sdk.DxpAppServer.Projects;
using RT_VcsInterfaces;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.ProjectDialogs.UI.ViewModels.MakeAvailableOnServerDialog;
using System.IO;
using System.Diagnostics;
using RT_ProjectDialogs;
using RT_ClientServerInterface;

namespace Melnotro.ProjectDialogs.UI
{
    public class MakeAvailableOnServerDialogRunner
    {
        private readonly IContainer container;
        private readonly MakeAvailableOnServerDialogViewModel dialogViewModel;

        public MakeAvailableOnServerDialogRunner(IContainer container)
        {
            this.container = container;
            this.dialogViewModel = this.container.Resolve<MakeAvailableOnServerDialogViewModel>();
        }

        public bool Run( string projectName,
                         string localStorage,
                         string baseServerFolder,
                         bool isExternalRepository,
                         string externalRepository,
                         string repositoryPath,
                         Stopwatch showDialogStopwatch,
                         long showDialogElapsedTime,
                         IMakeAvailableOnlineValidator argValidator = null,
                         IExternalFiles externalFiles = null )
        {
            // Captured by the MakeProjectAvailable handler; nothing else in Run sets it to true.
            bool result = false;

            try
            {
                this.dialogViewModel.ProjectVm.SetBaseServerFolder(baseServerFolder);
                // LocalStorage gets the folder, while ProjectFullPath below keeps the raw
                // argument. For example, an existing file "D:\proj\a.prj" gives LocalStorage
                // "D:\proj".
                this.dialogViewModel.ProjectVm.LocalStorage = GetFolderPath(localStorage);
                this.dialogViewModel.ProjectVm.SetDefaultProjectName(projectName);
                this.dialogViewModel.ProjectVm.SetDefaultRepositoryFolder(repositoryPath);
                this.dialogViewModel.ProjectVm.ProjectFullPath = localStorage;
                this.dialogViewModel.SetExternalFiles(externalFiles);

                // An explicit repository takes precedence; the flag alone only marks the project
                // as external and requiring migration.
                if (!String.IsNullOrEmpty(externalRepository))
                {
                    this.dialogViewModel.ProjectVm.ExternalRepository = externalRepository;
                }
                else if (isExternalRepository)
                {
                    this.dialogViewModel.ProjectVm.IsExternalRepository = true;
                    this.dialogViewModel.ProjectVm.MigrationFromExternalVcsIsNecessary = true;
                }

                // Only decides when version control is not already on. It turns on for an external
                // repository or a missing validator. Otherwise the validator decides; thanks to
                // short-circuiting it is only asked when neither of those holds, and its message
                // is discarded.
                if (!this.dialogViewModel.ProjectVm.UseVersionControl)
                {
                    string s;
                    this.dialogViewModel.ProjectVm.UseVersionControl = this.dialogViewModel.ProjectVm.IsExternalRepository || argValidator == null || argValidator.CanSwitchProjectToVCS(localStorage, out s);
                }

                this.dialogViewModel.ProjectVm.Validator = argValidator;
                this.dialogViewModel.ProjectVm.Init();

                // On an unsupported protocol, Run returns false before any dialog is built and
                // without stopping the stopwatch.
                if ( !this.dialogViewModel.ProjectVm.CheckSupportedExternalVcsProtocol( true ) )
                {
                    return false;
                }

                var dialog = new MakeProjectAvailableOnServerDialog
                {
                    DataContext = this.dialogViewModel,
                    HelpName = this.dialogViewModel.Title
                };

                // Runs while Show is still blocking: it sets the captured result and closes the
                // dialog, so Run returns true once Show comes back.
                this.dialogViewModel.MakeProjectAvailable += ( s, e ) =>
                    {
                        PromoHelper.Instance.LoadMaoSuccessPromo();
                        result = true;
                        dialog.Close();
                    };

                var dialogService = this.container.Resolve<IMainDialogService>();
                dialogService.Dialog = dialog;

                showDialogStopwatch.Stop();
                PerformanceAnalytics.TrackServerPerformanceScopeFeatureValue("Dialogs.MakeAvailableOnline.Open", Convert.ToInt32(showDialogStopwatch.ElapsedMilliseconds + showDialogElapsedTime));
                // The return value is ignored; success comes only from the event handler.
                dialogService.Show();
            }
            catch (Exception ex)
            {
                // Any exception during setup or while the dialog is shown becomes an error message
                // with an empty caption, and Run returns whatever result held at that point.
                DXP.Utils.ShowError(ex.Message, "");
            }

            return result;
        }


        /// <summary>
        /// These properties read the shared view model directly, so they reflect its state at the
        /// time of the call, normally after Run.
        /// </summary>
        public string ProjectName
        {
            get { return this.dialogViewModel.ProjectVm.Name; }
        }

        public string ProjectDescription
        {
            get { return this.dialogViewModel.ProjectVm.Description; }
        }

        public string ProjectLocalStorage
        {
            get { return this.dialogViewModel.ProjectVm.LocalStorage; }
        }

        public string ProjectServerFolder
        {
            get { return this.dialogViewModel.ProjectVm.ServerFolder; }
        }

        public string ProjectRepositoryFolder
        {
            get { return this.dialogViewModel.ProjectVm.RepositoryFolder; }
        }

        public IVcsDesignVault ProjectVcsDesignVault
        {
            get
            {
                var repository = this.dialogViewModel.ProjectVm.Repository;
                // Null when no repository is selected.
                return repository?.Provider;
            }
        }

        public bool UseSimpleSync
        {
            // True only if simple sync is supported and either version control is off or the
            // repository is external. For example, supported with version control on and a
            // non-external repository gives false.
            get { return this.dialogViewModel.ProjectVm.SimpleSyncSupport && (!this.dialogViewModel.ProjectVm.UseVersionControl || this.dialogViewModel.ProjectVm.IsExternalRepository); }
        }

        public long ExecuteElapsedTime
        {
            get { return this.dialogViewModel.ExecuteElapsedTime; }
        }

        public bool ProjectDoMigrationFromExternalVcs
        {
            get { return this.dialogViewModel.ProjectVm.DoMigrationFromExternalVcs; }
         }

        public IVcsDesignVault ProjectVcsDesignVaultForMigrateTo
        {
            get { return this.dialogViewModel.ProjectVm.VcsDesignVaultForMigrateTo; }
        }

        public IEnumerable<ACLObject> DefaultProjectAclList
        {
            get { return this.dialogViewModel.ProjectVm.GetProjectDefaultAcls(); }
        }

        #region Private

        /// <summary>
        /// Only an existing file is reduced to its directory; a folder path or a path to nothing on
        /// disk is returned unchanged.
        /// </summary>
        private string GetFolderPath(string localPathToProject)
        {
            if (File.Exists(localPathToProject))
            {
                return Path.GetDirectoryName(localPathToProject);
            }

            return localPathToProject;
        }

        #endregion
    }
}
