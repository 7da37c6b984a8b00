/*
 * Defines a lookless ItemsControl that pairs its item list with a separate Content value, shown
 * through its own template or template selector. It also carries brush, corner radius, width and
 * checked-state settings for its visual states. Each setting is a dependency property, so styles,
 * triggers and bindings can set it. The control has no logic of its own and relies on the default
 * style chosen in the static constructor to present these values.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;

namespace Melnotro.VariantManager.UI.Controls.Popups;
/// <summary>
/// Making Content the XAML content property means child elements written inside the tag set Content
/// instead of being added to Items. List entries must then come through ItemsSource or an explicit
/// Items property element.
/// </summary>
[DefaultProperty(nameof(Content))]
[ContentProperty(nameof(Content))]
public class PopupButtonEx : ItemsControl {
    /// <summary>
    /// Registered with no default value, so Content, ContentTemplate and ContentTemplateSelector
    /// start as null until set.
    /// </summary>
    public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(nameof(Content),
        typeof(object), typeof(PopupButtonEx), new FrameworkPropertyMetadata());

    public static readonly DependencyProperty ContentTemplateProperty = DependencyProperty.Register(nameof(ContentTemplate),
        typeof(DataTemplate), typeof(PopupButtonEx), new FrameworkPropertyMetadata());

    public static readonly DependencyProperty ContentTemplateSelectorProperty =
        DependencyProperty.Register(nameof(ContentTemplateSelector),
            typeof(DataTemplateSelector), typeof(PopupButtonEx), new FrameworkPropertyMetadata());

    /// <summary>
    /// The default radius is 3 on all four corners, and that one boxed default is shared by every
    /// instance.
    /// </summary>
    public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(nameof(CornerRadius),
        typeof(CornerRadius), typeof(PopupButtonEx), new PropertyMetadata(new CornerRadius(3)));

    /// <summary>
    /// The default brushes come from the Brushes class, which hands out frozen shared instances. A
    /// default cannot be recolored in place, so assign a new brush to change a state's color.
    /// </summary>
    public static readonly DependencyProperty DisabledBackgroundProperty = DependencyProperty.Register(nameof(DisabledBackground),
        typeof(Brush), typeof(PopupButtonEx), new PropertyMetadata(Brushes.Gray));

    public static readonly DependencyProperty DisabledBorderProperty = DependencyProperty.Register(nameof(DisabledBorder),
        typeof(Brush), typeof(PopupButtonEx), new PropertyMetadata(Brushes.DimGray));

    public static readonly DependencyProperty DisabledForegroundProperty = DependencyProperty.Register(nameof(DisabledForeground),
        typeof(Brush), typeof(PopupButtonEx), new PropertyMetadata(Brushes.Gray));

    public static readonly DependencyProperty FocusedBackgroundProperty = DependencyProperty.Register(nameof(FocusedBackground),
        typeof(Brush), typeof(PopupButtonEx), new PropertyMetadata(Brushes.DodgerBlue));

    public static readonly DependencyProperty FocusedBorderProperty = DependencyProperty.Register(nameof(FocusedBorder),
        typeof(Brush), typeof(PopupButtonEx), new PropertyMetadata(Brushes.CornflowerBlue));

    public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register(nameof(MouseOverBackground),
        typeof(Brush), typeof(PopupButtonEx), new PropertyMetadata(Brushes.DodgerBlue));

    public static readonly DependencyProperty MouseOverBorderProperty = DependencyProperty.Register(nameof(MouseOverBorder),
        typeof(Brush), typeof(PopupButtonEx), new PropertyMetadata(Brushes.CornflowerBlue));

    public static readonly DependencyProperty PressedBackgroundProperty = DependencyProperty.Register(nameof(PressedBackground),
        typeof(Brush), typeof(PopupButtonEx), new PropertyMetadata(Brushes.DarkBlue));

    public static readonly DependencyProperty PressedBorderProperty = DependencyProperty.Register(nameof(PressedBorder),
        typeof(Brush), typeof(PopupButtonEx), new PropertyMetadata(Brushes.Black));

    public static readonly DependencyProperty DropDownWidthAsButtonProperty = DependencyProperty.Register(nameof(DropDownWidthAsButton),
        typeof(bool), typeof(PopupButtonEx), new PropertyMetadata(false));

    /// <summary>
    /// Registered with PropertyMetadata rather than FrameworkPropertyMetadata with
    /// BindsTwoWayByDefault. A binding on IsChecked is therefore one-way unless the binding itself
    /// asks for Mode=TwoWay.
    /// </summary>
    public static readonly DependencyProperty IsCheckedProperty =
        DependencyProperty.Register(nameof(IsChecked), typeof(bool), typeof(PopupButtonEx), new PropertyMetadata(false));

    /// <summary>
    /// Overriding the default style key makes WPF look up an implicit style keyed to PopupButtonEx
    /// instead of reusing the one for ItemsControl. Without such a style, nothing displays Content
    /// or the brushes declared here.
    /// </summary>
    static PopupButtonEx() {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupButtonEx), new FrameworkPropertyMetadata(typeof(PopupButtonEx)));
    }

    /// <summary>
    /// Each getter casts the stored object back to the registered type. The cast holds because
    /// SetValue rejects a value of any other type.
    /// </summary>
    public bool IsChecked {
        get => (bool)GetValue(IsCheckedProperty);
        set => SetValue(IsCheckedProperty, value);
    }

    public object Content {
        get => GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    public DataTemplate ContentTemplate {
        get => (DataTemplate)GetValue(ContentTemplateProperty);
        set => SetValue(ContentTemplateProperty, value);
    }

    public DataTemplateSelector ContentTemplateSelector {
        get => (DataTemplateSelector)GetValue(ContentTemplateSelectorProperty);
        set => SetValue(ContentTemplateSelectorProperty, value);
    }

    /// <summary>
    /// Specifies whether the width of the Column of the Main Button
    /// should be used for the Width of the ContentControl button
    /// The button is bigger than the pop up
    /// </summary>
    public bool DropDownWidthAsButton {
        // The flag is only stored; nothing in this class reads it, so any sizing effect comes from
        // a style or template that binds it.
        get => (bool)GetValue(DropDownWidthAsButtonProperty);
        set => SetValue(DropDownWidthAsButtonProperty, value);
    }

    /// <summary>Specifies the focused background property</summary>
    public Brush FocusedBackground {
        get => (Brush)GetValue(FocusedBackgroundProperty);
        set => SetValue(FocusedBackgroundProperty, value);
    }

    /// <summary>Gets or sets the focused border brush</summary>
    public Brush FocusedBorder {
        get => (Brush)GetValue(FocusedBorderProperty);
        set => SetValue(FocusedBorderProperty, value);
    }

    /// <summary>Gets or sets the pressed border</summary>
    public Brush PressedBorder {
        get => (Brush)GetValue(PressedBorderProperty);
        set => SetValue(PressedBorderProperty, value);
    }

    /// <summary>Gets or sets the pressed background</summary>
    public Brush PressedBackground {
        get => (Brush)GetValue(PressedBackgroundProperty);
        set => SetValue(PressedBackgroundProperty, value);
    }

    /// <summary>Gets or sets the mouse over border</summary>
    public Brush MouseOverBorder {
        get => (Brush)GetValue(MouseOverBorderProperty);
        set => SetValue(MouseOverBorderProperty, value);
    }

    /// <summary>Gets or sets the mouse over background brush</summary>
    public Brush MouseOverBackground {
        get => (Brush)GetValue(MouseOverBackgroundProperty);
        set => SetValue(MouseOverBackgroundProperty, value);
    }

    /// <summary>Gets or sets the disable background</summary>
    public Brush DisabledBackground {
        get => (Brush)GetValue(DisabledBackgroundProperty);
        set => SetValue(DisabledBackgroundProperty, value);
    }

    /// <summary>Gets or sets the disable border</summary>
    public Brush DisabledBorder {
        get => (Brush)GetValue(DisabledBorderProperty);
        set => SetValue(DisabledBorderProperty, value);
    }

    /// <summary>Gets or sets the disabled foreground property</summary>
    public Brush DisabledForeground {
        get => (Brush)GetValue(DisabledForegroundProperty);
        set => SetValue(DisabledForegroundProperty, value);
    }

    /// <summary>Gets or sets the corner radius</summary>
    public CornerRadius CornerRadius {
        // CornerRadius is a struct, so the getter returns a copy. Changing a corner on that copy
        // does not update the control; set a whole new value instead.
        get => (CornerRadius)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }
}
