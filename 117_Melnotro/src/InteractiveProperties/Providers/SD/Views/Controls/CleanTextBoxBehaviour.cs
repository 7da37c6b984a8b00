/*
 * Attached behaviour for a TextBox: setting IsCleanValueByCommand hooks the box's PreviewKeyDown,
 * and each Delete key press then runs the command held in the CleanValueCommand attached property.
 * The command is looked up when the key is pressed, not when the handler is hooked, so it can be
 * bound or changed after the flag is set.
 */
using System.Windows;
using System.Windows.Input;
using Melnotro.Controls.Wpf;

namespace InteractiveProperties.Providers.SD.Views.Controls;

public class CleanTextBoxBehaviour
{
  /// <summary>
  /// Defaults to false; any change of its value runs OnIsCleanValueByCommandChanged, which hooks
  /// the key handler.
  /// </summary>
  public static readonly DependencyProperty IsCleanValueByCommandProperty
    = DependencyProperty.RegisterAttached("IsCleanValueByCommand", typeof(bool), typeof(CleanTextBoxBehaviour), new UIPropertyMetadata(false, OnIsCleanValueByCommandChanged));

  public static bool GetIsCleanValueByCommand(DependencyObject obj) => (bool)obj.GetValue(IsCleanValueByCommandProperty);

  public static void SetIsCleanValueByCommand(DependencyObject obj,
                                              bool             value)
  {
    obj.SetValue(IsCleanValueByCommandProperty, value);
  }

  /// <summary>
  /// Holds the command that Delete runs; with the default null, Delete runs nothing.
  /// </summary>
  public static readonly DependencyProperty CleanValueCommandProperty =
    DependencyProperty.RegisterAttached("CleanValueCommand", typeof(ICommand), typeof(CleanTextBoxBehaviour), new PropertyMetadata(null));

  public static void SetCleanValueCommand(TextBox element,
                                          ICommand? value)
  {
    element.SetValue(CleanValueCommandProperty, value);
  }

  public static ICommand? GetCleanValueCommand(TextBox element) => (ICommand?)element.GetValue(CleanValueCommandProperty);

  private static void OnIsCleanValueByCommandChanged(DependencyObject source,
                                                     DependencyPropertyChangedEventArgs e)
  {
    // Targets that are not a TextBox are ignored.
    if (source is TextBox textBlock)
    {
      textBlock.PreviewKeyDown += (_, args) =>
                                  {
                                    // ReSharper disable once InvertIf
                                    if (args.Key == Key.Delete)
                                    {
                                      // Runs with a null parameter; args.Handled is left unset, so
                                      // the TextBox still processes the Delete key itself.
                                      GetCleanValueCommand(textBlock)?.Execute(null);
                                    }
                                  };
    }
  }
}
