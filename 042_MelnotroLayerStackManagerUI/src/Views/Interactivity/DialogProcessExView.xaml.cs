/*
 * Modal dialog that shows a description and one button per result offered by a
 * DialogProcessContextEx. It writes the chosen result back into that context before closing.
 * Clicking a button stores the result held in its Tag, and pressing Escape stores Cancelled.
 * Description and Buttons raise PropertyChanged so the XAML bindings can follow them.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Data.Dimensional.Wpf.Abstracts;
using Melnotro.Infrastructure.Interactivity.Confirmation;
using Melnotro.LayerStackManager.Implementation.Interaction;
using Key = System.Windows.Input.Key;

namespace Melnotro.LayerStackManager.UI.Views.Interactivity
{
  public partial class DialogProcessExView : ExternallyOwnedWindow, System.ComponentModel.INotifyPropertyChanged
  {
    public DialogProcessExView(DialogProcessContextEx context)
      : this(GetCurrentProcessWindow(), context.DisplayName)
    {
      this.context = context;
      Description = context.Description;
      Buttons = new ObservableCollectionEx<ButtonPresenter>();
      // Each available result is a pair whose first item is the result and whose second item is
      // the button label. This gives one button per pair, in order.
      foreach (var result in context.AvailableDialogResults)
      {
        var button = new ButtonPresenter(result.Item2, result.Item1);
        Buttons.Add(button);
      }
    }

    internal DialogProcessExView(IntPtr parentWindow, string title)
      : base(parentWindow)
    {
      InitializeComponent();
      SizeToContent = SizeToContent.WidthAndHeight;
      WindowStartupLocation = WindowStartupLocation.CenterScreen;
      Title = title;
      // Escape is caught in the preview phase, before child controls see it.
      PreviewKeyDown += SharedLayerRemoveProcessViewPreviewKeyDown;
      this.CenterWindowOnScreen();
    }

    void SharedLayerRemoveProcessViewPreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Escape)
      {
        context.Result = DialogProcessResult.Cancelled;
        Close();
        // Marking the key handled stops the Escape press from reaching other handlers.
        e.Handled = true;
      }
    }

    public class ButtonPresenter : ObservableObject
    {
      string name;
      DialogProcessResult result;

      public ButtonPresenter(string name, DialogProcessResult result)
      {
        this.name = name;
        this.result = result;
      }

      public string Name
      {
        get { return name; }
        set { SetAndNotify(ref name, value); }
      }

      public DialogProcessResult Result
      {
        get { return result; }
        set { SetAndNotify(ref result, value); }
      }
    }

    public ObservableCollectionEx<ButtonPresenter> Buttons
    {
      get { return buttons; }
      set { buttons = value; OnPropertyChanged(); }
    }

    public string Description
    {
      get { return description; }
      set { description = value; OnPropertyChanged(); }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(
      [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
      var handler = PropertyChanged;
      handler?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    void OnContentButtonClick(object sender, RoutedEventArgs e)
    {
      if (sender is Button button)
      {
        // The button's Tag must hold a DialogProcessResult, or this cast throws.
        context.Result = (DialogProcessResult)button.Tag;
        Close();
      }
    }

    private readonly DialogProcessContextEx context;
    private ObservableCollectionEx<ButtonPresenter> buttons;
    private string description;
  }
}
