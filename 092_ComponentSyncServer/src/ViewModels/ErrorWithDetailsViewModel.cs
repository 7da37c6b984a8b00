/*
 * Exposes an optional ErrorInfo for display, with a command that shows or hides its detailed text.
 * Assigning a new ErrorInfo refreshes HasError and HasDetails, collapses the details and
 * re-evaluates the command, which can run only while detailed text exists.
 */
using Melnotro.Controls.Wpf;

namespace ComponentSync.Server.ViewModels
{
    public class ErrorWithDetailsViewModel : NotifyPropertyChangedBase
    {
        private ErrorInfo errorInfo;
        private bool isDetailsVisible;

        public ErrorWithDetailsViewModel()
        {
            SwitchDetailsVisibilityCommand = new SimpleCommand(
                () => IsDetailsVisible = !IsDetailsVisible,
                () => HasDetails);
        }

        public ErrorInfo ErrorInfo
        {
            get => errorInfo;
            set => SetAndRun(ref errorInfo, value, () =>
                {
                    RaisePropertyChanged(nameof(HasError));
                    RaisePropertyChanged(nameof(HasDetails));
                    IsDetailsVisible = false;
                    SwitchDetailsVisibilityCommand.RaiseCanExecuteChanged();
                });
        }

        public bool HasError => ErrorInfo != null;

        /// <summary>
        /// Detail text that is only whitespace counts as no details, which keeps the toggle
        /// disabled.
        /// </summary>
        public bool HasDetails => !string.IsNullOrWhiteSpace(ErrorInfo?.DetailedErrorText);

        public bool IsDetailsVisible
        {
            get => isDetailsVisible;
            set => Set(ref isDetailsVisible, value);
        }

        public SimpleCommand SwitchDetailsVisibilityCommand { get; }
    }
}
