/*
 * Shows the clone-project dialog once the user's right to download the source project has been
 * checked, and exposes the chosen clone. The view model is resolved once, in the constructor, and
 * is initialised with the source project on each Run before it is bound to a new dialog. Run stops
 * the caller's stopwatch and reports the open time only when the rights check passes.
 * ClonedProject is meant to be read after Run returns true. It is not cleared at the start of Run,
 * so after a false return it still holds any value from an earlier successful call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Autofac;
using Melnotro.Dxp.Classes;
using Melnotro.ProjectDialogs.UI;
using Melnotro.ProjectDialogs.UI.ViewModels.CloneDialog;
using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.UI
{
    public class CloneDialogRunner
    {
        private readonly IContainer container;
        private readonly CloneDialogViewModel dialogViewModel;
        
        public CloneDialogRunner ( IContainer container )
        {
            this.container = container;
            // Resolved once per runner, so repeated Run calls reuse this instance and rely on Init
            // to load each new source project.
            this.dialogViewModel = this.container.Resolve<CloneDialogViewModel> ();
        }

        public bool Run ( Project sourceProject, Stopwatch showDialogStopwatch, long showDialogElapsedTime )
        {
            // The rights check runs before any dialog is built; on denial it shows its own warning
            // and Run returns false without stopping the stopwatch.
            if ( !this.CheckCloneRights ( sourceProject ) )
            {
                return false;
            }

            this.dialogViewModel.Init ( sourceProject );
            var dialog = new CloneProjectDialog
            {
                DataContext = this.dialogViewModel
            };

            var dialogService = this.container.Resolve<IMainDialogService>();
            dialogService.Dialog = dialog;

            showDialogStopwatch.Stop();
            // The reported time adds time measured before this runner to the stopwatch time, e.g.
            // 1200 ms + 300 ms reports 1500. Convert.ToInt32 throws OverflowException if the sum
            // exceeds int.MaxValue.
            PerformanceAnalytics.TrackServerPerformanceScopeFeatureValue( "Dialogs.CloneProject.Open", Convert.ToInt32( showDialogStopwatch.ElapsedMilliseconds + showDialogElapsedTime ) );

            // A false Show is treated as a cancel, and the dialog result is not inspected.
            if ( !dialogService.Show () )
            {
                return false;
            }

            var selectedProject = dialogService.Result as ClonedManagedProject;
            if ( selectedProject != null )
            {
                this.ClonedProject = selectedProject;
                return true;
            }

            // A confirmed dialog whose result is not a ClonedManagedProject ends in this exception
            // rather than a false return.
            throw new Exception ( "Unknown result" );
        }

        public ClonedManagedProject ClonedProject { get; private set; }

        private bool CheckCloneRights ( Project project )
        {
            var connectionProvider = this.container.Resolve<IActiveConnectionProvider>();
            // Without advanced sharing support, cloning is allowed whatever CanDownload says; with
            // it, CanDownload alone decides. For example, support on and CanDownload false gives
            // false.
            bool canCloneProject = !connectionProvider.IsAdvancedSharingSupport || project.CanDownload;

            if ( !canCloneProject )
            {
                var taskDialogProvider = this.container.Resolve<ITaskDialogProvider>();
                var taskDialogResult = taskDialogProvider.RunWarningTaskDialog (
                    commandName: "Unable to clone the project",
                    mainInstruction: "You do not have permissions to download this project.",
                    content: "It is therefore not possible to clone the project.",
                    additionalOptions: new List<string> { "Open in Melnotro 365\nThe project will be opened for viewing in your default web browser" },
                    hasCancelButton: false );
                // Other is the result checked for the single extra option, which opens the project
                // in the web UI; any other result just dismisses the warning, and false is still
                // returned.
                if ( taskDialogResult == TaskDialogResult.Other )
                {
                    // Pipe-separated key=value pairs that identify the project and the active
                    // vault for the module command.
                    var arguments = $"ManagedProjectGUID={project.GUID}|VaultGUID={connectionProvider.VaultGuid}";
                    DXP.Utils.MessageRouterSendCommandToModule( "WorkspaceManager:ShowInWebUI", arguments, null );
                }
            }

            return canCloneProject;
        }
    }
}
