/*
 * Shows the open-project dialog and stores the picked project in the one property that matches its
 * type. Run executes the work through the calling thread's dispatcher. Each call resolves a new
 * view model, loads the UI settings for the focused category, shows the dialog and saves the
 * settings whatever the outcome. The three selection properties are not cleared between runs, so
 * only the one set by the latest successful call is meaningful.
 */
using System;
using Melnotro.Dxp.Classes;
using Melnotro.Dxp.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI;
using Autofac;
using System.Diagnostics;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog;
using System.Windows.Threading;

namespace Melnotro.ProjectDialogs.UI
{
    /// <summary>
    /// Runner for Open DXP dialog 
    /// </summary>
    public class OpenDialogRunner
    {
        private readonly IContainer container;
        public OpenDialogRunner(IContainer container)
        {
            this.container = container;
        }

        public bool Run( string focusedCategory, Stopwatch openSW)
        {
            // Dispatcher.Invoke blocks until DoRun finishes and passes back its bool; any
            // exception from DoRun reaches the caller.
            return Dispatcher.CurrentDispatcher.Invoke<bool>(() => DoRun(focusedCategory, openSW));
        }

        public OpeningManagedProject SelectedManagedProject { get; private set; }

        public OpeningLocalProject SelectedLocalProject { get; private set; }

        public OpeningSharedProject SelectedSharedProject { get; private set; }
 
        #region Private

        private bool DoRun( string focusedCategory, Stopwatch openSW)
        {
            var dialogViewModel = this.container.Resolve<OpenProjectDialogViewModel>();
            var dialog = new OpenProjectDialog
            {
                DataContext = dialogViewModel
            };

            dialogViewModel.LoadUISettings(focusedCategory);

            var dialogService = this.container.Resolve<IMainDialogService>();
            dialogService.Dialog = dialog;

            openSW.Stop();
            // Unlike the other runners, only the stopwatch's own time is reported, with no earlier
            // elapsed time added.
            PerformanceAnalytics.TrackServerPerformanceScopeFeatureValue("OpenProjectDialog.Open", Convert.ToInt32(openSW.ElapsedMilliseconds));
            bool success = dialogService.Show();

            // Saved before the outcome is checked, so settings persist on cancel as well.
            dialogViewModel.SaveUISettings();

            if (!success)
            {
                return false;
            }

            // The result types are tried in this order and the first match wins.
            var selectedManagedProject = dialogService.Result as OpeningManagedProject;
            if (selectedManagedProject != null)
            {
                this.SelectedManagedProject = selectedManagedProject;
                return true;
            }

            var selectedLocalProject = dialogService.Result as OpeningLocalProject;
            if (selectedLocalProject != null)
            {
                this.SelectedLocalProject = selectedLocalProject;
                return true;
            }

            var selectedSharedProject = dialogService.Result as OpeningSharedProject;
            if (selectedSharedProject != null)
            {
                this.SelectedSharedProject = selectedSharedProject;
                return true;
            }

            // A confirmed dialog with a result of none of the three types ends in this exception.
            throw new Exception("Unknown project type");
        }

        #endregion
     }
}
