/*
 * Base view model for a main pane of the open dialog. It holds busy and error state, a top box,
 * optional content, and a cancellation and completion pair for each initialization run.
 * InitializeAsync cancels the previous run, starts a new one and calls the subclass's
 * DoInitializeAsync. Any exception it throws is turned into IsError and ErrorMessage. When TopBox
 * holds a SearchBoxViewModel, that box's Navigate events are raised again from this pane.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.SearchBox;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane
{
    public abstract class MainPaneBaseViewModel : NotifyPropertyChangedBase
    {
        private bool isBusy;
        private bool isError;
        private string errorMessage;
        private NotifyPropertyChangedBase topBox;
        private NotifyPropertyChangedBase optionalContent;

        private CancellationTokenSource cancellationSource;
        private TaskCompletionSource<object> completionSource;

        public event EventHandler<string> Navigate;

        public bool IsBusy
        {
            get => isBusy;
            set => Set(ref isBusy, value);
        }

        public bool IsError
        {
            get => isError;
            set => Set(ref isError, value);
        }

        public string ErrorMessage
        {
            get => errorMessage;
            set => Set(ref errorMessage, value);
        }

        public NotifyPropertyChangedBase TopBox
        {
            get => topBox;
            // Unsubscribes from the old search box before the value is replaced, so a discarded
            // box no longer forwards navigation to this pane.
            internal set
            {
                var oldSearchBox = topBox as SearchBoxViewModel;
                if (oldSearchBox != null)
                    oldSearchBox.Navigate -= SearchBoxNavigate;
                Set(ref topBox, value);
                var newSearchBox = topBox as SearchBoxViewModel;
                if (newSearchBox != null)
                    newSearchBox.Navigate += SearchBoxNavigate;
            }
        }

        public SearchBoxViewModel SearchBox => topBox as SearchBoxViewModel;

        public NotifyPropertyChangedBase OptionalContent
        {
            get => optionalContent;
            protected set => Set(ref optionalContent, value);
        }

        public virtual CancellationTokenSource CancellationSource => cancellationSource;
        /// <summary>
        /// Null until InitializeAsync has run once; after that it tracks only the latest run.
        /// </summary>
        public Task Completion => completionSource?.Task;

        internal async Task InitializeAsync()
        {
            var localCompletitionSource = new TaskCompletionSource<object>();
            completionSource = localCompletitionSource;
            var localCancellationSource = new CancellationTokenSource();
            // The previous run is cancelled before the field is replaced, so that run's finally
            // block sees its own source as cancelled.
            cancellationSource?.Cancel();
            cancellationSource = localCancellationSource;

            IsBusy = true;
            IsError = false;
            try
            {
                await DoInitializeAsync(cancellationSource.Token);
            }
            catch (Exception ex)
            {
                IsError = true;
                ErrorMessage = ex.Message;
            }
            finally
            {
                // Checks the local source rather than the field. A run that a newer call
                // superseded marks its own Completion as cancelled and leaves IsBusy to the newer
                // run.
                if (!localCancellationSource.IsCancellationRequested)
                {
                    IsBusy = false;
                    localCompletitionSource.TrySetResult(null);
                }
                else
                {
                    localCompletitionSource.TrySetCanceled();
                }
            }
        }

        protected abstract Task DoInitializeAsync(CancellationToken cancellationToken);

        internal abstract void SaveUISettings();
        internal abstract void LoadUISettings();

        private void SearchBoxNavigate(object sender, string e)
        {
            Navigate?.Invoke(this, e);
        }

        /// <summary>
        /// Defaults to true; subclasses override it.
        /// </summary>
        public virtual bool HasTopRowContent { get; } = true;
    }
}
