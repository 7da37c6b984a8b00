/*
 * Opens the project share dialog. The constructor resolves the share view model with the given
 * model and initializes it. Run creates the window, hands it to the shared main dialog service,
 * records how long opening took, and shows it.
 */
using System;
using System.Diagnostics;
using Autofac;
using Melnotro.Dxp.Classes;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog;
using ShareDialogImpl = Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog;

namespace Melnotro.ProjectDialogs.UI
{
    public class ShareDialogRunner
    {
        private readonly IContainer container;
        private readonly ShareDialogViewModel viewModel;

        public ShareDialogRunner(IContainer container, ShareProjectModel model)
        {
            this.container = container;
            this.viewModel = container.Resolve<ShareDialogViewModel>(new NamedParameter("model", model));
            this.viewModel.Initialize();
        }

        public bool Run(Stopwatch openSW)
        {
            var shareDialog = new ShareProjectDialog { DataContext = this.viewModel };

            // Lets the view model close the window by raising CloseDialog, without holding a
            // reference to the view.
            this.viewModel.CloseDialog += (s, e) => shareDialog.Close();

            var dialogService = this.container.Resolve<IMainDialogService>();
            dialogService.Dialog = shareDialog;

            // The stopwatch stops before Show, so the reported time covers opening only, not the
            // time the user spends in the dialog. Convert.ToInt32 throws OverflowException above
            // int.MaxValue milliseconds.
            openSW.Stop();
            PerformanceAnalytics.TrackServerPerformanceScopeFeatureValue("Project.Share.DialogOpen", 
                                                                            Convert.ToInt32(openSW.ElapsedMilliseconds));
            return dialogService.Show();
        }
    }
}
