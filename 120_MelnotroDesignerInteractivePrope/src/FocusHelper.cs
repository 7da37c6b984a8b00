/*
 * Declares two attached properties that any WPF element can carry, a string focus source and a
 * boolean default-editor flag, each with the static Get/Set pair that XAML attached syntax
 * requires.
 */
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Views;

public class FocusHelper : DependencyObject
{
    /// <summary>
    /// Defaults to null; the metadata has no change callback, so setting this value runs no code in
    /// this class.
    /// </summary>
    public static readonly DependencyProperty FocusPropertySourceProperty =
        DependencyProperty.RegisterAttached("FocusPropertySource", typeof(string), typeof(FocusHelper),
            new PropertyMetadata(null));

    public static string GetFocusPropertySource(DependencyObject obj)
    {
        return (string)obj.GetValue(FocusPropertySourceProperty);
    }

    public static void SetFocusPropertySource(DependencyObject obj, string value)
    {
        obj.SetValue(FocusPropertySourceProperty, value);
    }

    /// <summary>
    /// Defaults to false, so an element carries the flag only when it sets the value explicitly.
    /// </summary>
    public static readonly DependencyProperty DefaultSectionEditorProperty =
        DependencyProperty.RegisterAttached("DefaultSectionEditor", typeof(bool), typeof(FocusHelper),
            new PropertyMetadata(false));

    public static bool GetDefaultSectionEditor(DependencyObject obj)
    {
        return (bool)obj.GetValue(DefaultSectionEditorProperty);
    }

    public static void SetDefaultSectionEditor(DependencyObject obj, bool value)
    {
        obj.SetValue(DefaultSectionEditorProperty, value);
    }
}
