using Interop;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Wpf.ViewModels;
using Xunit;

namespace VaultExplorer.Tests
{
    public class MainViewModelTests
    {
        /// <summary>
        /// The dialog itself is a WPF window, which doesn't load here; its view model is joined to the
        /// host's presenter as the dialog's constructor joins them.
        /// </summary>
        [Fact]
        public void TheDialogsViewModelHasThePresenterListTheVaultsOnceItsHandleIsCreated()
        {
            var presenter = HostObject.Create<ISingleVaultPresenter>();
            int refreshes = 0;
            HostObject.Answer(presenter, "RefreshVaultList", args => { refreshes++; return null; });
            var viewModel = new MainViewModel(true);
            presenter.MainViewModel = viewModel;
            viewModel.HandleCreated += (sender, e) => presenter.RefreshVaultList();

            viewModel.OnHandleCreated();

            Assert.Equal(1, refreshes);
        }
    }
}
