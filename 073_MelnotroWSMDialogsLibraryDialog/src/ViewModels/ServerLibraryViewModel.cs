/*
 * Represents the on-premises server library choice in the dialog, deriving its header, title and
 * description text from the workspaces listed by the shared login view model. Whenever that view
 * model reports a change of AvailableWorkSpaces, Refresh re-raises change notifications for four
 * text properties so bindings read the server name again. Most members are virtual so a workspace
 * variant can replace the text, the location type and the feature list, which is built lazily on
 * first read.
 */
using Melnotro.Controls.Wpf;
using Melnotro.WSM.Dialogs.LibraryDialog.Enums;
using Melnotro.WSM.Dialogs.LibraryDialog.Helpers;
using Melnotro.WSM.Dialogs.LibraryDialog.Interfaces;
using Melnotro.WSM.Dialogs.Properties;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;

namespace Melnotro.WSM.Dialogs.LibraryDialog.ViewModels
{
    public class ServerLibraryViewModel : NotifyPropertyChangedBase, IBaseViewModel
    {
        /// <summary>
        /// Fallback name used when neither a single on-prem server nor a connected workspace
        /// identifies the server.
        /// </summary>
        private const string UnknownServerName = "Local Server";

        protected List<LibraryFeature> LibraryFeatureList { get; set; }

        private bool visible;
        private readonly ServerLoginViewModel serverLoginViewModel;
        private ICommand learnMoreCommand;

        /// <summary>
        /// Example: exactly one on-prem entry named A gives A even when it isn't connected; two
        /// on-prem entries plus a connected entry of either type give that entry's name; two with
        /// nothing connected give the fallback.
        /// </summary>
        private string ServerName
        {
            get
            {
                var onPremServersWorkSpaces = serverLoginViewModel.AvailableWorkSpaces
                    .Where(workspaceInfo => workspaceInfo.LocationType is LocationType.OnPremServer).ToList();

                if (onPremServersWorkSpaces.Count == 1)
                {
                    return onPremServersWorkSpaces.First().WorkspaceName;
                }

                var connectedWorkspaceInfoViewModel = serverLoginViewModel.AvailableWorkSpaces
                    .FirstOrDefault(workspaceInfo => workspaceInfo.IsConnected);

                if (connectedWorkspaceInfoViewModel != null)
                {
                    return connectedWorkspaceInfoViewModel.WorkspaceName;
                }

                return UnknownServerName;
            }
        }

        /// <summary>
        /// Stays false here, so the dialog's Create command is disabled while this entry is
        /// current.
        /// </summary>
        public virtual bool IsValid => false;

        public virtual bool Visible
        {
            get => visible;
            set => Set(ref visible, value);
        }

        public virtual string Name => string.Format(Resources.ServerLibrary_Header, ServerName);

        public virtual string Description => Resources.ServerLibrary_Description;

        /// <summary>
        /// Chooses text by connection state: a connected on-prem server first, then a single
        /// available on-prem server, otherwise the text for several servers without a connection.
        /// </summary>
        public virtual string ServerDescription
        {
            get
            {
                if (ServerHelper.IsOnPremConnected)
                {
                    return string.Format(Resources.OnPremConnected_Description, ServerName);
                }

                if (serverLoginViewModel.IsOneOnPremServerAvailable)
                {
                    return string.Format(Resources.ConnectToSingleOnPrem_Description, ServerName);
                }

                return string.Format(Resources.NoConnectionToMultipleOnPrem_Description, ServerName);
            }
        }

        public virtual string LearnMore => CommonHelper.GetProductInfoUrl("Melnotro365Library");

        public virtual string Title => ServerName;

        public virtual LocationType LocationType => LocationType.OnPremServer;

        /// <summary>
        /// Only raises notifications; every value is recomputed from the login view model on each
        /// read.
        /// </summary>
        public void Refresh()
        {
            RaisePropertyChanged(nameof(Title));
            RaisePropertyChanged(nameof(Name));
            RaisePropertyChanged(nameof(Description));
            RaisePropertyChanged(nameof(ServerDescription));
        }

        #region public

        public ServerLoginViewModel ServerLoginViewModel => serverLoginViewModel;

        public ServerLibraryViewModel(ServerLoginViewModel serverLoginViewModel)
        {
            this.serverLoginViewModel = serverLoginViewModel;
            serverLoginViewModel.PropertyChanged += ServerLoginViewModel_PropertyChanged;
        }

        private void ServerLoginViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ServerLoginViewModel.AvailableWorkSpaces))
            {
                Refresh();
            }
        }

        /// <summary>
        /// Created once on first read; opens the LearnMore address through Process.Start.
        /// </summary>
        public ICommand LearnMoreCommand =>
            learnMoreCommand ?? (learnMoreCommand = new SimpleCommand(() => { Process.Start(LearnMore); }));
        #endregion

        public void Command()
        {
        }

        /// <summary>
        /// Virtual so subclasses can build the base list and append to it; the base list holds nine
        /// features.
        /// </summary>
        protected virtual void CreateLibraryFeatureList()
        {
            LibraryFeatureList = new List<LibraryFeature>
            {
                new LibraryFeature(Resources.ServerFeatureText_CentralizedLibraryStorage),
                new LibraryFeature(Resources.ServerFeatureText_ModelReuse),
                new LibraryFeature(Resources.ServerFeatureText_SecuredVersionControl),
                new LibraryFeature(Resources.ServerFeatureText_LifecycleManagement),
                new LibraryFeature(Resources.ServerFeatureText_HistoryWithComparisonOfVersions),
                new LibraryFeature(Resources.ServerFeatureText_WhereUsed),
                new LibraryFeature(Resources.ServerFeatureText_ComponentTemplates),
                new LibraryFeature(Resources.ServerFeatureText_SupplyChainIntelligence),
                new LibraryFeature(Resources.ServerFeatureText_AdvancedParametricSearch)
            };
        }

        /// <summary>
        /// Builds the list on first read and returns the same instance afterward.
        /// </summary>
        public List<LibraryFeature> LibraryFeatureTextList
        {
            get
            {
                if (LibraryFeatureList == null)
                {
                    CreateLibraryFeatureList();
                }

                return LibraryFeatureList;
            }
        }
    }
}
