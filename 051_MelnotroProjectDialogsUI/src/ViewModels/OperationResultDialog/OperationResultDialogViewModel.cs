/*
 * Shows the result of an operation using values from IOperationResultDialogParameters, and every
 * getter tolerates null parameters. When the analytics scope matches the Make Available Online
 * success scope, ignoring case, and the promo is usable, it shows the promo title and loads a
 * promo image through PromoHelper. A per-user "do not show again" choice is kept in global options
 * under that scope. IsNeedToShowDialog reads it, and Close or OpenLink writes it when the checkbox
 * is set.
 */
using System;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes;
using Melnotro.Dxp.Classes.Utils;
using Melnotro.ProjectDialogs.Interfaces;
using Autofac;
using RT_ClientServerInterface;
using RT_ProjectDialogs;
using Rt_Portal;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OperationResultDialog
{
    public class OperationResultDialogViewModel : DialogViewModelBase
    {
        #region Constants

        /// <summary>
        /// Compared with the parameters' analytics scope, ignoring case, to detect the Make
        /// Available Online success dialog.
        /// </summary>
        public const string MaoAnalyticsFeatureScope = "Dialogs.MakeAvailableOnlineSuccess";
        /// <summary>
        /// Serves as the option name written and checked with the user GUID, and also as an
        /// analytics feature name.
        /// </summary>
        public const string DoNotShowThisAgain = "DoNotShowThisAgain";
        public const string MaoSuccessPromoTitle = "Project Available in Melnotro 365 Workspace";

        #endregion

        #region Private fields

        private readonly IOperationResultDialogParameters parameters;
        private readonly IMainDialogService dialogService;
        private string promoDialogContentImageFullPath;
        private bool isShowDialogAgainDisabled;

        #endregion

        #region Title

        public string Title
        {
            get
            {
                // Returns the parameters' title unless this is the success dialog with the promo
                // enabled, and null when there are no parameters.
                if (!IsMaoSuccessDialog || !UsePromoOnlineProjectBenefitsMaoSuccess)
                    return parameters?.GetTitle();
                else
                    return MaoSuccessPromoTitle;
            }
        }

        #endregion

        #region Content et.c.
        public bool IsSuccess => parameters?.GetIsSuccess() ?? false;
        public string InfoText => parameters?.GetInfoText();

        public string OpenLinkCaption => parameters?.GetOpenLinkCaption();
        public string OpenLinkDescription => parameters?.GetOpenLinkDescription();
        public string HelpLinkCaption => parameters?.GetHelpCaption();

        #endregion

        #region Promo

        public bool IsMaoSuccessDialog => string.Equals(parameters?.GetAnalyticsFeatureScope(), MaoAnalyticsFeatureScope, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The promo is used only when it is allowed and no loading error has been recorded.
        /// </summary>
        public bool UsePromoOnlineProjectBenefitsMaoSuccess => PromoHelper.Instance.IsPromoOnlineProjectBenefitsAllowed && !PromoHelper.Instance.IsMaoSuccessPromoLoadingError;

        public string PromoDialogContentImageFullPath
        {
            get { return promoDialogContentImageFullPath; }
            set { Set(ref promoDialogContentImageFullPath, value); }
        }

        #endregion

        #region "Do not show again" support

        /// <summary>
        /// Has an effect only when Close or OpenLink later persists it.
        /// </summary>
        public bool IsShowDialogAgainDisabled
        {
            get {  return isShowDialogAgainDisabled; }
            set { Set(ref isShowDialogAgainDisabled, value); }
        }

        #endregion  Do not show again support

        #region Constructors

        public OperationResultDialogViewModel(IOperationResultDialogParameters argParameters, IContainer container)
        {
            parameters = argParameters;
            dialogService = container.Resolve<IMainDialogService>();

            OpenLinkCommand = new SimpleCommand(OpenLink);
            HelpLinkCommand = new SimpleCommand(ShowHelp, ShowHelpCanExecute);
            CloseCommand = new SimpleCommand(Close);

            // The promo image is prepared only in the same case that selects the promo title.
            if (IsMaoSuccessDialog && UsePromoOnlineProjectBenefitsMaoSuccess)
            {
                InitPromoDialogContentImage();
            }
        }

        #endregion

        #region Promo impl

        /// <summary>
        /// If the promo is loaded, the path is set at once. Otherwise this subscribes before
        /// starting a load, so a load that finishes during the call is not missed. It starts a load
        /// only when none is running, which lets several dialogs share one load.
        /// </summary>
        private void InitPromoDialogContentImage()
        {
            if (PromoHelper.Instance.IsMaoSuccessPromoLoaded)
            {
                PromoDialogContentImageFullPath = PromoHelper.Instance.GetMaoSuccessPromoPath();
            }
            else
            {
                PromoHelper.Instance.MaoSuccessPromoLoadingFinished += OnMaoSuccessPromoLoadingFinished;
                if (!PromoHelper.Instance.IsMaoSuccessPromoLoading)
                {
                    PromoHelper.Instance.LoadMaoSuccessPromo();
                }
            }
        }

        /// <summary>
        /// Unsubscribes after the first notification, so each dialog takes the path once.
        /// </summary>
        private void OnMaoSuccessPromoLoadingFinished(object sender, EventArgs e)
        {
            PromoDialogContentImageFullPath = PromoHelper.Instance.GetMaoSuccessPromoPath();
            PromoHelper.Instance.MaoSuccessPromoLoadingFinished -= OnMaoSuccessPromoLoadingFinished;
        }

        #endregion

        #region OpenClose commands

        public ICommand OpenLinkCommand { get; }
        public ICommand HelpLinkCommand { get; }
        public ICommand CloseCommand { get; }

        /// <summary>
        /// Check is need to show dialog or not
        /// </summary>
        /// <returns></returns>
        public bool IsNeedToShowDialog()
        {
            // A non-success dialog is always shown. The success dialog is hidden when no user is
            // logged in or no options reader exists, and also when an opt-out is stored for this
            // user.
            if (IsMaoSuccessDialog)
            {
                var userGuid = GetUserGuid();
                if (string.IsNullOrEmpty(userGuid)) // user is not logged in
                    return false;

                // IsMaoSuccessDialog being true means the scope matched, so parameters is not null
                // here.
                IOptionsReader options = DXP.GlobalVars.Client.GetOptionsManager()?.GetGlobalOptionsReader(parameters.GetAnalyticsFeatureScope());
                if (options == null)
                    return false;

                return options.ValueExists(DoNotShowThisAgain, userGuid) == false;
            }

            return true;
        }

        /// <summary>
        /// Opens any non-empty URL. Only in the promo success case does it record analytics,
        /// persist the opt-out and close, so otherwise the dialog stays open.
        /// </summary>
        private void OpenLink()
        {
            OpenUrl(parameters?.GetOpenLinkUrl());
            if (IsMaoSuccessDialog && UsePromoOnlineProjectBenefitsMaoSuccess)
            {
                TrackFeatureAnalytic("OpenProjectInWeb");
                if (IsShowDialogAgainDisabled)
                    DisableShowDialogAgain();

                dialogService.Close();
            }
        }

        private void ShowHelp()
        {
            HelpLogic.ShowHelp(parameters?.GetHelpServerName(), parameters?.GetHelpName(), parameters?.GetHelpSubName());
        }

        private bool ShowHelpCanExecute()
        {
            // Help is enabled only when both the server name and the help name are non-empty.
            return !string.IsNullOrEmpty(parameters?.GetHelpServerName()) && !string.IsNullOrEmpty(parameters?.GetHelpName());
        }

        /// <summary>
        /// Persists the opt-out before recording "Close" and closing.
        /// </summary>
        private void Close()
        {
            if (IsShowDialogAgainDisabled)
                DisableShowDialogAgain();

            TrackFeatureAnalytic("Close");
            dialogService.Close();
        }

        /// <summary>
        /// Does nothing when no user is logged in. Otherwise it stores the current UTC time in the
        /// sortable "u" format under the user's GUID, and it records the analytics event even when
        /// no writer is available.
        /// </summary>
        private void DisableShowDialogAgain()
        {
            var userGuid = GetUserGuid();
            if (string.IsNullOrEmpty(userGuid)) // user is not logged in
                return;

            IOptionsWriter options = DXP.GlobalVars.Client.GetOptionsManager()?.GetGlobalOptionsWriter(parameters.GetAnalyticsFeatureScope());
            if (options != null)
            {
                var currentDate = DateTimeOffset.UtcNow.ToString("u");
                options.WriteString(DoNotShowThisAgain, userGuid, currentDate);
            }

            TrackFeatureAnalytic(DoNotShowThisAgain);
        }

        /// <summary>
        /// An empty string stands for a missing portal or a logged-out user, and callers check for
        /// it.
        /// </summary>
        private string GetUserGuid()
        {
            IPortal portal = DXP.GlobalVars.Portal;
            if (portal == null || !portal.LoggedIn())
                return string.Empty;

            return portal.OperatorGUID();
        }

        private void OpenUrl(string url)
        {
            // A null or empty URL is ignored.
            if (!string.IsNullOrEmpty(url))
                ProcessHelper.SafeStartProcess(url);
        }

        private void TrackFeatureAnalytic(string featureName)
        {
            Analytics.TrackServerScopeFeature(parameters?.GetAnalyticsFeatureScope(), featureName);
        }
        #endregion
    }
}
