/*
 * Window code-behind that starts the synchronization as soon as the window loads. The DataContext
 * must be a SynchronizationViewModel, or the ViewModel cast throws.
 */
using System.Windows;
using ComponentSync.Server.ViewModels;

namespace ComponentSync.Server.Views
{
    public partial class SynchronizationWindow
    {
        public SynchronizationWindow()
        {
            InitializeComponent();
        }

        public SynchronizationViewModel ViewModel => (SynchronizationViewModel)DataContext;

        private async void SynchronizationWindowOnLoaded(object sender, RoutedEventArgs e)
        {
            await ViewModel.StartSynchronizationAsync();
        }
    }
}
