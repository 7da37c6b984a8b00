using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.LibraryMigrator.View.Messages;

namespace InteractiveProperties.LibraryMigrator.View.ViewModels;

/// <summary>
///     ViewModel for Toolbar
/// </summary>
public class LibraryMigratorToolBarViewModel : BaseToolBarViewModel
{
    private readonly IEventAggregator eventAggregator;

    private ICommand resetToDefaultCommand;

    /// <summary>
    ///     Command for ResetToDefaultHandler
    /// </summary>
    public ICommand ResetToDefaultCommand => resetToDefaultCommand;

    /// <summary>
    ///     Checked reset to default
    /// </summary>
    public bool IsCheckedResetToDefault
    {
        get
        {
            // Always reads false, so raising the change makes a bound toggle snap back to
            // unchecked after each click.
            return false;
        }

        set
        {
            OnPropertyChanged(nameof(IsCheckedResetToDefault));
        }
    }

    /// <summary>
    ///     Constructor
    /// </summary>
    /// <param name="eventAggregator">The message service that enables the Add-In to mediate between the primitive properties editor</param>
    public LibraryMigratorToolBarViewModel(IEventAggregator eventAggregator)
    {
        this.eventAggregator = eventAggregator;
        // The command is created once. Its availability is decided by subscribers on each requery.
        resetToDefaultCommand = new SimpleCommand(ResetToDefaultHandler, CanResetToDefaultHandler);
    }

    private void ResetToDefaultHandler()
    {
        eventAggregator.Publish(new ResetToDefaultMessage());
    }

    private bool CanResetToDefaultHandler()
    {
        // CanExecute holds whatever the subscribers set on the published message.
        CanResetToDefaultMessage message = new();
        eventAggregator.Publish(message);
        return message.CanExecute;
    }
}
