/*
 * Describes one selectable decoration item. Brushes for the normal and selected states, images,
 * stroke thickness and enabled/visible flags are dependency properties so that they can be bound.
 * Selector, Geometry, Caption, Value and Padding are plain CLR properties with no change
 * notification. ToString, exposed through DisplayValue, picks the text shown for the item, and
 * IsEnumEquals matches Selector against an enum value either by name or by equality. The explicit
 * ILayerSelectorItem.Color builds a brush from Value, which must then be an ILayerDescriptor.
 */
using System;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using System.Windows;
using System.Windows.Media;

namespace Melnotro.Designer.InteractiveProperties.Views;

public class DecorationData : DependencyObject, ILayerSelectorItem
{
    public static readonly DependencyProperty IsEnabledProperty =
        DependencyProperty.Register(nameof(IsEnabled), typeof(bool), typeof(DecorationData), new PropertyMetadata(true));

    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(object), typeof(DecorationData), new PropertyMetadata(null));

    public static readonly DependencyProperty StrokeProperty =
        DependencyProperty.Register(nameof(Stroke), typeof(Brush), typeof(DecorationData), new PropertyMetadata(null));

    public static readonly DependencyProperty FillProperty =
        DependencyProperty.Register(nameof(Fill), typeof(Brush), typeof(DecorationData), new PropertyMetadata(null));

    public static readonly DependencyProperty SelectedStrokeProperty =
        DependencyProperty.Register(nameof(SelectedStroke), typeof(Brush), typeof(DecorationData), new PropertyMetadata(null));

    public static readonly DependencyProperty SelectedFillProperty =
        DependencyProperty.Register(nameof(SelectedFill), typeof(Brush), typeof(DecorationData), new PropertyMetadata(null));

    public static readonly DependencyProperty ImageProperty =
        DependencyProperty.Register(nameof(Image), typeof(object), typeof(DecorationData), new PropertyMetadata(null));

    public static readonly DependencyProperty SelectedImageProperty =
        DependencyProperty.Register(nameof(SelectedImage), typeof(object), typeof(DecorationData), new PropertyMetadata(null));

    /// <summary>
    /// The default must be the double literal 1.0, because WPF rejects a default value whose type
    /// differs from the registered type, and an int 1 would throw during static initialization.
    /// </summary>
    public static readonly DependencyProperty StrokeThicknessProperty =
        DependencyProperty.Register(nameof(StrokeThickness), typeof(double), typeof(DecorationData), new PropertyMetadata(1.0));

    public static readonly DependencyProperty IsVisibleProperty =
        DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(DecorationData), new PropertyMetadata(true));

    public object Image
    {
        get { return GetValue(ImageProperty); }
        set { SetValue(ImageProperty, value); }
    }

    public object SelectedImage
    {
        get { return GetValue(SelectedImageProperty); }
        set { SetValue(SelectedImageProperty, value); }
    }

    public DecorationData()
    {
        // This matches the registered default but stores it as a local value, which takes
        // precedence over styles and inherited values.
        IsEnabled = true;
        // Padding is a plain auto-property, so bindings are not notified when it is changed later.
        Padding = new Thickness(0);
    }

    /// <summary>
    /// Either a string naming an enum member or a value that is compared directly; IsEnumEquals
    /// handles both forms.
    /// </summary>
    public object Selector { get; set; }

    public string Geometry { get; set; }

    public string Caption { get; set; }

    public object Value { get; set; }

    /// <summary>
    /// Recomputed from ToString on every read; nothing signals a change when Caption, Geometry or
    /// Value change.
    /// </summary>
    public string DisplayValue => ToString();

    /// <summary>
    /// Check whether the selector is actually the desired enum value.
    /// </summary>
    public bool IsEnumEquals(object enumValue)
    {
        if (Selector == null)
        {
            return false;
        }

        // Example: a Selector of "red" and an enumValue whose ToString gives "Red" compare equal,
        // because case is ignored. enumValue must be non-null on this path, since its ToString is
        // called.
        if (Selector is string enumName && !string.IsNullOrEmpty(enumName))
        {
            return string.Equals(enumName, enumValue.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        // An empty string Selector also reaches this line, and object.Equals between "" and an
        // enum value gives false.
        return Equals(Selector, enumValue);
    }

    public Brush SelectedFill
    {
        get { return (Brush)GetValue(SelectedFillProperty); }
        set { SetValue(SelectedFillProperty, value); }
    }

    public Brush SelectedStroke
    {
        get { return (Brush)GetValue(SelectedStrokeProperty); }
        set { SetValue(SelectedStrokeProperty, value); }
    }

    public Brush Fill
    {
        get { return (Brush)GetValue(FillProperty); }
        set { SetValue(FillProperty, value); }
    }

    public Brush Stroke
    {
        get { return (Brush)GetValue(StrokeProperty); }
        set { SetValue(StrokeProperty, value); }
    }

    public double StrokeThickness
    {
        get { return (double)GetValue(StrokeThicknessProperty); }
        set { SetValue(StrokeThicknessProperty, value); }
    }

    public bool IsEnabled
    {
        get { return (bool)(GetValue(IsEnabledProperty)); }
        set { SetValue(IsEnabledProperty, value); }
    }

    public bool IsVisible
    {
        get { return (bool)GetValue(IsVisibleProperty); }
        set { SetValue(IsVisibleProperty, value); }
    }

    public object ViewModel
    {
        get { return GetValue(ViewModelProperty); }
        set { SetValue(ViewModelProperty, value); }
    }

    public Thickness Padding { get; set; }

    /// <summary>
    /// The order of precedence is Caption, then an empty string when Geometry is set, then
    /// Value.ToString(), otherwise an empty string. Example: if Caption is null, Geometry is "M0,0"
    /// and Value is 5, the result is "" and not "5".
    /// </summary>
    public override string ToString()
    {
        if (!string.IsNullOrEmpty(Caption))
        {
            return Caption;
        }
        if (!string.IsNullOrEmpty(Geometry))
        {
            // Decoration data is created from control template data.
            // Do not return something fancy like "System.Windows.Controls.ContentPresenter", but return empty string.
            // We can not rely on ToString() of the view-models as they might not be available yet.
            return string.Empty;
        }
        if (Value != null)
        {
            return Value.ToString();
        }
        return string.Empty;
    }

    /// <summary>
    /// A new brush is created on each read. A non-null Value that is not an ILayerDescriptor throws
    /// InvalidCastException, and a null Value throws NullReferenceException when LayerColor is
    /// read.
    /// </summary>
    Brush ILayerSelectorItem.Color
    {
        get { return new SolidColorBrush(((ILayerDescriptor)Value).LayerColor); }
    }
}
