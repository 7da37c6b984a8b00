using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.UI.ViewModels.Common.Menu;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane
{
  /// <summary>
  ///  This interface provides unified concepts for projects that wish to provide a context menu.
  /// </summary>
  /// <remarks>
  ///  Use this interface to provide a unified approach to building a context menu over local projects, managed projects, and
  ///  managed folders.
  /// </remarks>
  public interface IContextMenuViewModel
  {
    /// <summary>
    /// Reveals the command for copying a DXP link to the entry.
    /// </summary>
    ICommand CopyDxpLinkCommand { get; }

    /// <summary>
    /// Reveals the command for copying a link to the entry.
    /// </summary>
    ICommand CopyLinkCommand { get; }

    /// <summary>
    /// Reveals the list of MenuItems that provide choices for specialized actions on the
    /// folder following the basic actions.
    /// </summary>
    ObservableCollectionEx<MenuItemViewModelBase> MenuItems { get; }

    /// <summary>
    /// Action on the menu for handling MenuOpening event to populate/update the items.
    /// </summary>
    ICommand MenuOpeningCommand { get; }

    /// <summary>
    /// ICommand for Navigate
    /// </summary>
    ICommand NavigateCommand { get; }
  }
}
