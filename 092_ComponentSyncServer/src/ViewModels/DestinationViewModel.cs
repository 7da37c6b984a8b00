/*
 * Tracks the destination server stored in a shared SynchronizationConfiguration and compares it
 * with the server the interactor reports as connected. Initialize derives a DestinationState from
 * that comparison, may adopt or update the stored server, and then picks an image and user message
 * for that state. SetDestinationToCurrentServer overwrites the stored destination with the
 * connected one and resets the state to Consistent. NotifyDestinationHasLoadingDataError may only
 * follow a Consistent state. The two commands only raise events, and subscribers decide what to
 * do.
 */
using System;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using ComponentSync.Core.Configuration;
using ComponentSync.Server.Resources;

namespace ComponentSync.Server.ViewModels
{
    public class DestinationViewModel : NotifyPropertyChangedBase
    {
        private static readonly RT_LoggerInterfaces.ILogger log = LoggerManager.GetLogger();
        /// <summary>
        /// Source of the currently connected server's info; it is queried by Initialize and
        /// SetDestinationToCurrentServer.
        /// </summary>
        private readonly IX2Interactor interactor;

        private DestinationState destinationState;
        private string userMessage;
        private DestinationImage destinationImage;
        /// <summary>
        /// The two message parts are set only in the DestinationIsDifferent case, with the
        /// configured and connected server names, and are cleared by SetDestinationToCurrentServer.
        /// </summary>
        private string userMessagePart1;
        private string userMessagePart2;

        public DestinationViewModel(SynchronizationConfiguration configuration, IX2Interactor interactor)
        {
            // Both dependencies are required; a null argument throws ArgumentNullException.
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            this.interactor = interactor ?? throw new ArgumentNullException(nameof(interactor));
            // The commands do nothing but raise their events, with this view model as sender.
            ChangeDestinationCommand = new SimpleCommand(() => ChangeDestinationRequested?.Invoke(this, EventArgs.Empty));
            RefreshDataCommand = new SimpleCommand(() => RefreshDataRequested?.Invoke(this, EventArgs.Empty));
        }

        public string ServerName => ServerInfo?.Name;

        /// <summary>
        /// The ?? binds tighter than ?:, so cloud servers show their description and others their
        /// address. With no server the condition is false and the ?. yields null.
        /// </summary>
        public string ServerDescription => ServerInfo?.IsCloud ?? false ? ServerInfo.Description : ServerInfo?.Address;

        /// <summary>
        /// Defaults to true when no destination is configured, so the image selection falls to the
        /// Everything variants.
        /// </summary>
        public bool IsCloud => ServerInfo?.IsCloud ?? true;

        /// <summary>
        /// True when a destination is stored in the configuration, not when the interactor reports
        /// a live connection.
        /// </summary>
        public bool IsConnected => ServerInfo != null;

        public void Initialize()
        {
            // Supported and allowed gives Consistent; supported but not allowed gives
            // DestinationIsNotAllowed; unsupported gives DestinationIsNotSupported whatever the
            // allowed flag is.
            DestinationState ToDestinationState(DestinationServerInfo destinationServerInfo)
            {
                if (destinationServerInfo.IsComponentSyncFeatureSupported)
                {
                    return destinationServerInfo.IsComponentSyncFeatureAllowed ?
                        DestinationState.Consistent :
                        DestinationState.DestinationIsNotAllowed;
                }

                return DestinationState.DestinationIsNotSupported;
            }

            try
            {
                // A null result is handled below as no current connection.
                var newServerInfoResult = interactor.GetServerInfo();

                if (ServerInfo == null) // destination is not configured in configuration
                {
                    // With nothing configured, the connected server is adopted as the destination.
                    // With neither, the state is DestinationIsNotConnected and ServerInfo stays
                    // null.
                    if (newServerInfoResult == null)
                    {
                        DestinationState = DestinationState.DestinationIsNotConnected;
                        log.Error("Melnotro Designer is not connected to any workspace");
                    }
                    else
                    {
                        ServerInfo = newServerInfoResult.ServerInfo;
                        DestinationState = ToDestinationState(newServerInfoResult);
                    }
                }
                else
                {
                    // Only addresses decide whether it is the same server. A null result gives a
                    // null address, so it counts as a mismatch and yields
                    // DestinationIsNotConnected rather than DestinationIsDifferent.
                    if (!Equals(ServerInfo.Address, newServerInfoResult?.ServerInfo?.Address))
                    {
                        log.Error($"Configuration is created for '{ServerInfo}' but currently connected is '{newServerInfoResult}'");
                        DestinationState = newServerInfoResult == null ?
                            DestinationState.DestinationIsNotConnected :
                            DestinationState.DestinationIsDifferent;
                    }
                    else
                    {
                        // On the same address, the stored info is replaced only when this
                        // comparison reports a difference. An unchanged server therefore neither
                        // rewrites the configuration nor raises notifications.
                        if (!ServerInfo.EqualsDisregardingPasswordEncryptionRandomness(newServerInfoResult?.ServerInfo))
                        {
                            ServerInfo = newServerInfoResult?.ServerInfo;
                        }

                        DestinationState = ToDestinationState(newServerInfoResult);
                    }
                }

                // The fresh result is passed on so the DestinationIsDifferent branch can name the
                // connected server.
                UpdateImageAndTextBasingOnCurrentState(newServerInfoResult);
            }
            catch (Exception e)
            {
                // Any failure clears the stored destination. The state, image and messages keep
                // whatever was set before the exception.
                log.Error($"Error initializing destination server info: \n{e}");
                ServerInfo = null;
            }
        }

        public void SetDestinationToCurrentServer()
        {
            // Takes whatever is connected now, which is null if nothing is.
            ServerInfo = interactor.GetServerInfo()?.ServerInfo;
            const string message = "Change destination server operation must be called only when AD is connected to a server.";
            // A missing server is only logged; the state below is still set to Consistent.
            if (ServerInfo == null)
            {
                log.Error(message);
            }

            DestinationState = DestinationState.Consistent;
            UserMessagePart1 = string.Empty;
            UserMessagePart2 = string.Empty;
            // Null is enough here because the Consistent branch never reads the result.
            UpdateImageAndTextBasingOnCurrentState(null);
        }

        public void NotifyDestinationHasLoadingDataError()
        {
            // Precondition: any state other than Consistent throws a plain Exception and leaves
            // the state unchanged.
            if (DestinationState != DestinationState.Consistent)
            {
                throw new Exception("Should be called only if destination is consistent.");
            }

            DestinationState = DestinationState.DestinationHasDataLoadingError;
            UpdateImageAndTextBasingOnCurrentState(null);
        }

        public DestinationState DestinationState
        {
            get => destinationState;
            // A state change also raises a change notification for UserMessage.
            private set => SetAndRun(ref destinationState, value, () => RaisePropertyChanged(nameof(UserMessage)));
        }

        public DestinationImage DestinationImage
        {
            get => destinationImage;
            private set => Set(ref destinationImage, value);
        }

        public string UserMessage
        {
            get => userMessage;
            private set => Set(ref userMessage, value);
        }

        public string UserMessagePart1
        {
            get => userMessagePart1;
            set => Set(ref userMessagePart1, value);
        }

        public string UserMessagePart2
        {
            get => userMessagePart2;
            set => Set(ref userMessagePart2, value);
        }

        public ICommand ChangeDestinationCommand { get; }

        public ICommand RefreshDataCommand { get; }

        public event EventHandler ChangeDestinationRequested;

        public event EventHandler RefreshDataRequested;

        /// <summary>
        /// Reads and writes Configuration.Destination directly, so these methods mutate the shared
        /// configuration object. Assigning an equal value is skipped, so it raises no
        /// notifications.
        /// </summary>
        private ServerInfo ServerInfo
        {
            get => Configuration.Destination;
            set
            {
                if (Equals(Configuration.Destination, value))
                {
                    return;
                }

                Configuration.Destination = value;
                RaisePropertiesChanged();
            }
        }

        private SynchronizationConfiguration Configuration { get; }

        /// <summary>
        /// Cloud destinations get Everything* images and others Database* images. When ServerInfo
        /// is null in the NotSupported, NotAllowed and DataLoadingError cases, UserMessage keeps
        /// its previous text.
        /// </summary>
        private void UpdateImageAndTextBasingOnCurrentState(DestinationServerInfo newServerInfoResult)
        {
            switch (DestinationState)
            {
                case DestinationState.Consistent:
                    DestinationImage = IsCloud ? DestinationImage.Everything : DestinationImage.Database;
                    UserMessage = string.Empty;
                    break;
                case DestinationState.DestinationIsDifferent:
                    UserMessage = string.Empty;
                    DestinationImage = IsCloud ? DestinationImage.EverythingError : DestinationImage.DatabaseError;
                    // The part messages are set only when a connected server was reported. Part 1
                    // names the configured server and part 2 the connected one.
                    if (newServerInfoResult?.ServerInfo != null)
                    {
                        UserMessagePart1 =
                            string.Format(LocalizedStrings.DestinationView_Message_PleaseConnectTo0_Or, ServerInfo?.Name);
                        UserMessagePart2 =
                            string.Format(LocalizedStrings.DestinationView_Message_To0,
                                newServerInfoResult.ServerInfo.Name);
                    }

                    break;
                case DestinationState.DestinationIsNotConnected:
                    DestinationImage = IsCloud ? DestinationImage.EverythingError : DestinationImage.DatabaseError;
                    // The wording depends on whether a destination is configured: it asks for the
                    // specific workspace or for any workspace.
                    UserMessage = ServerInfo != null ?
                        LocalizedStrings.DestinationView_Message_PleaseConnectToTheWorkspace :
                        LocalizedStrings.DestinationView_Message_PleaseConnectToAWorkspace;
                    break;
                case DestinationState.DestinationIsNotSupported:
                    DestinationImage = IsCloud ? DestinationImage.EverythingWarning : DestinationImage.DatabaseWarning;
                    if (ServerInfo != null)
                    {
                        UserMessage = string.Format(
                            LocalizedStrings.DestinationViewModel_Server0DoesntSupportComponentSynchronization,
                            ServerInfo.Name);
                    }
                    break;
                case DestinationState.DestinationIsNotAllowed:
                    DestinationImage = IsCloud ? DestinationImage.EverythingWarning : DestinationImage.DatabaseWarning;
                    if (ServerInfo != null)
                    {
                        UserMessage = string.Format(
                            LocalizedStrings.DestinationViewModel_Server0DoesntAllowComponentSynchronization,
                            ServerInfo.Name);
                    }
                    break;
                case DestinationState.DestinationHasDataLoadingError:
                    DestinationImage = IsCloud ? DestinationImage.EverythingFailure : DestinationImage.DatabaseFailure;
                    if (ServerInfo != null)
                    {
                        UserMessage = LocalizedStrings.DestinationViewModel_ErrorLoadingDataFromServer;
                    }
                    break;
            }
        }

        /// <summary>
        /// These are the public properties computed from ServerInfo, so bindings re-read them after
        /// the destination changes.
        /// </summary>
        private void RaisePropertiesChanged()
        {
            RaisePropertyChanged(nameof(ServerName));
            RaisePropertyChanged(nameof(ServerDescription));
            RaisePropertyChanged(nameof(IsCloud));
            RaisePropertyChanged(nameof(IsConnected));
        }
    }
}
