using System;
using System.Windows.Input;
using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces
{
  /// <summary>
  ///  Use this interface to manage the selected item in the Open dialog.
  /// </summary> 
  public interface ISelectedItemManagerViewModel
  {
    /// <summary>
    /// Reveal or modify the currently selected entity entry; 
    /// </summary>
    Melnotro.Controls.Wpf.NotifyPropertyChangedBase Entity { get; set; }

    /// <summary>
    /// Reveal the command for opening the selected project.
    /// </summary>
    ICommand OpenCommand { get; }

    /// <summary>
    /// Reveal the command for opening the selected project to a custom path.
    /// </summary>
    ICommand OpenToCustomPathCommand { get; }

    /// <summary>
    /// Reveal the command for cloning the given project, and what to do after that.
    /// </summary>
    ICommand CloneCommand { get; }

    /// <summary>
    ///  Like `CloneCommand` but with a menu item for a feature rather than a built-in function.
    /// </summary>
    ICommand ExternalCloneCommand { get; }

    /// <summary>
    /// Reveal the dialog mode to represent what mode the Open Dialog is in for open or VCS Migration
    /// </summary>
    OpenDialogMode DialogMode { get; }

    /// <summary>
    /// Reveal whether or not the OpenProjectCopy command is allowed at this moment.
    /// </summary>
    bool IsEnabledOpenProjectCopy { get; }

    /// <summary>
    /// An event that conveys a message that someone requested the navigation
    /// to a a specific managed folder type
    /// </summary>
    event EventHandler OpenManagedFolder;

    /// <summary>
    /// An event that conveys a message that someone requested the navigation 
    /// to a specific local folder type
    /// </summary>
    event EventHandler OpenLocalFolder;
  }
}
