/*
 * Checks two component synchronization view models against the plugin host. The first test runs a
 * part synchronization against an address where nothing listens and expects it to end closable,
 * with an error message and no log button. The second feeds the destination view model a series of
 * server infos through the Interactor and, after each Initialize, checks its state, its messages,
 * its image and the destination stored in the configuration.
 */
using ComponentSync.Core.Configuration;
using ComponentSync.Server;
using ComponentSync.Server.ViewModels;
using Host;
using Xunit;

namespace Components.Tests
{
    public class SynchronizationViewModelTests
    {
        [Fact]
        public void RunRefusedAtLoginEndsWithTheErrorAndCanBeClosed()
        {
            new PluginHost();
            // Nothing is expected to listen on port 1 of the loopback address, so login is
            // refused.
            var configuration = new PartSyncConfiguration { Destination = new ServerInfo { Name = "Local", Address = "http://127.0.0.1:1" } };
            var viewModel = new SynchronizationViewModel(configuration, "Parts");

            viewModel.StartSynchronizationAsync().Wait();

            Assert.True(viewModel.CanClose);
            Assert.Equal("Part synchronization is not supported by 'http://127.0.0.1:1'.\nPlease see log file for details.", viewModel.Error);
            Assert.False(viewModel.DisplayOpenLogButton);
        }

        /// <summary>
        /// Returns whatever Info currently holds, so each Initialize sees the server set just
        /// before it; the choose methods pick nothing and report no change of source.
        /// </summary>
        private class Interactor : IX2Interactor
        {
            public DestinationServerInfo Info;

            public DestinationServerInfo GetServerInfo() => Info;

            public string ChooseComponentTypeFromServer() => null;

            public ComponentTemplateInfo ChooseComponentTemplateFromServer(out bool isSourceChanged)
            {
                isSourceChanged = false;
                return null;
            }

            public string ChooseFolderPathFromServer() => null;
        }

        [Fact]
        public void DestinationFollowsTheConnectedServer()
        {
            new PluginHost();
            var configuration = new PartSyncConfiguration();
            var interactor = new Interactor();
            var destination = new DestinationViewModel(configuration, interactor);

            // Info is still null, so no server is connected.
            destination.Initialize();
            Assert.Equal(DestinationState.DestinationIsNotConnected, destination.DestinationState);
            Assert.Equal("Please connect to a workspace.", destination.UserMessage);

            // A server that supports the feature but does not allow it is still stored as the
            // destination, with a warning image.
            interactor.Info = new DestinationServerInfo { ServerInfo = new ServerInfo { Name = "A", Address = "a" }, IsComponentSyncFeatureSupported = true };
            destination.Initialize();
            Assert.Equal(DestinationState.DestinationIsNotAllowed, destination.DestinationState);
            Assert.Equal("a", configuration.Destination.Address);
            Assert.Equal(DestinationImage.DatabaseWarning, destination.DestinationImage);

            // B is allowed but differs from the stored A, so the first message part names A.
            interactor.Info = new DestinationServerInfo { ServerInfo = new ServerInfo { Name = "B", Address = "b" }, IsComponentSyncFeatureSupported = true, IsComponentSyncFeatureAllowed = true };
            destination.Initialize();
            Assert.Equal(DestinationState.DestinationIsDifferent, destination.DestinationState);
            Assert.Equal("Please connect to 'A' or", destination.UserMessagePart1);

            // Adopting the connected server writes its address into the configuration and clears
            // the message.
            destination.SetDestinationToCurrentServer();
            Assert.Equal(DestinationState.Consistent, destination.DestinationState);
            Assert.Equal("b", configuration.Destination.Address);
            Assert.Equal(DestinationImage.Database, destination.DestinationImage);
            Assert.Empty(destination.UserMessagePart1);
        }
    }
}
