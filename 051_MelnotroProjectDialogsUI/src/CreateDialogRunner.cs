/*
 * Shows the create-project dialog and records whether the user confirmed creation. A fresh view
 * model is resolved per Run. Its ProjectCreate event stores the built result and validation time,
 * then closes the dialog. Success is judged by Result being set, not by the dialog service's
 * return value. UI layout and settings are loaded before showing and saved afterwards in every
 * case.
 */
using System.Diagnostics;
using Melnotro.Dxp.Classes;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI;
using Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog;
using Autofac;

#pragma warning disable 618

namespace Melnotro.ProjectDialogs.UI
{
    /// <summary>
    /// Runner for Create DXP dialog 
    /// </summary>
    public class CreateDialogRunner
    {
        private readonly IContainer container;

        public CreateDialogRunner(IContainer container)
        {
            this.container = container;
        }

        public bool Run ( string focusedCategory, Stopwatch showDialogStopwatch, long showDialogElapsedTime )
        {
            // Reset first so that a dialog closed without the create event yields false with a
            // null Result, even after an earlier successful run.
            this.Result = null;
            this.ValidateDuration = 0;

            var dialogViewModel = this.container.Resolve<CreateProjectDialogViewModel>();
            var createProjectDialog = new CreateProjectDialog
            {
                DataContext = dialogViewModel
            };
            // Result is stored before Close, so by the time Show returns, a non-null Result means
            // creation was confirmed.
            dialogViewModel.ProjectCreate += ( s, e ) =>
            {
                Result = dialogViewModel.BuildCreateProjectResult ();
                ValidateDuration = dialogViewModel.ValidateDuration;
                createProjectDialog.Close ();
            };

            dialogViewModel.LoadUILayoutAndSettings ( focusedCategory );

            var dialogService = this.container.Resolve<IMainDialogService>();
            dialogService.Dialog = createProjectDialog;

            showDialogStopwatch.Stop();
            PerformanceAnalytics.TrackServerPerformanceScopeFeatureValue("Dialogs.NewProject.Open", System.Convert.ToInt32(showDialogStopwatch.ElapsedMilliseconds + showDialogElapsedTime));
            // The return value is ignored; the outcome is read from Result, which only the
            // ProjectCreate handler sets.
            dialogService.Show ();

            var dialogResult = this.Result != null;
            // Settings are saved on cancel too, with the flag telling the view model whether a
            // project was created.
            dialogViewModel.SaveUILayoutAndSettings ( dialogResult );

            if ( dialogResult )
            {
                // Validation time is reported only for a confirmed creation, and Convert.ToInt32
                // throws if it exceeds int.MaxValue.
                PerformanceAnalytics.TrackServerPerformanceScopeFeatureValue ( "Dialogs.NewProject.Validate", System.Convert.ToInt32 ( this.ValidateDuration ) );
            }

            return dialogResult;
        }

        public CreateProjectResult Result { get; private set; }

        public long ValidateDuration { get; private set; }
    }
}


#pragma warning restore 618
