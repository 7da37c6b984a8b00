/*
 * Holds the layout and presentation settings of one group as dependency properties, so that XAML
 * can set and bind them. These settings cover tab placement, caption and header, padding, margin,
 * height and resizing, collapse state, colours and dialog-mode flags. Because the class derives
 * from FrameworkContentElement and not FrameworkElement, Margin, Padding, Visibility and MinHeight
 * are its own registrations: they hold data and do not size or hide anything on their own.
 * Visibility is the only property with a change callback. Each change of its effective value
 * raises the bubbling VisibilityChanged routed event from this element, so ancestors can react
 * without holding a reference to the group.
 */
using Melnotro.Designer.InteractiveProperties.Contracts.Views;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// A group, tab control or logical group (contains controls) that can be used inside a panel.
    /// </summary>
    public class GroupDefinition : FrameworkContentElement, IGroupDefinition
    {
        /// <summary>
        /// Groups that never set TabName end up on the tab with this name, because TabNameProperty
        /// uses it as its default.
        /// </summary>
        public const string DefaultTabName = "General";
        
        /// <summary>
        /// The name string passed to Register must equal the CLR wrapper's name, or XAML and
        /// bindings that use the wrapper name will not resolve to this property.
        /// </summary>
        public static readonly DependencyProperty IsHeaderHiddenProperty =
            DependencyProperty.Register("IsHeaderHidden", typeof(bool), typeof(GroupDefinition),
                new PropertyMetadata(false));

        public static readonly DependencyProperty AdditionalDialogContentProperty =
            DependencyProperty.Register("AdditionalDialogContent", typeof(bool), typeof(GroupDefinition),
                new PropertyMetadata(false));

        public static readonly DependencyProperty HideInDialogModeProperty =
            DependencyProperty.Register("HideInDialogMode", typeof(bool), typeof(GroupDefinition),
                new PropertyMetadata(false));

        /// <summary>
        /// A flag stored for whatever lays out the group; nothing in this class reads it.
        /// </summary>
        public static readonly DependencyProperty FillAvailableSpaceProperty =
            DependencyProperty.Register("FillAvailableSpace", typeof(bool), typeof(GroupDefinition),
                new PropertyMetadata(false));

        public bool IsHeaderHidden
        {
            get { return (bool)GetValue(IsHeaderHiddenProperty); }
            set { SetValue(IsHeaderHiddenProperty, value); }
        }
        
        public bool FillAvailableSpace
        {
            get { return (bool)GetValue(FillAvailableSpaceProperty); }
            set { SetValue(FillAvailableSpaceProperty, value); }
        }

        public bool HideInDialogMode
        {
            get { return (bool)GetValue(HideInDialogModeProperty); }
            set { SetValue(HideInDialogModeProperty, value); }
        }

        public bool AdditionalDialogContent
        {
            get { return (bool)GetValue(AdditionalDialogContentProperty); }
            set { SetValue(AdditionalDialogContentProperty, value); }
        }

        /// <summary>
        /// The wrapper is declared before MinHeightProperty, which is fine because the wrapper is
        /// only evaluated at run time after all static fields are set.
        /// </summary>
        public double MinHeight
        {
            get { return (double)GetValue(MinHeightProperty); }
            set { SetValue(MinHeightProperty, value); }
        }

        /// <summary>
        /// The const DefaultTabName is a compile-time value, so it is usable here regardless of
        /// field order.
        /// </summary>
        public static readonly DependencyProperty TabNameProperty =
            DependencyProperty.Register("TabName", typeof(string), typeof(GroupDefinition),
                new PropertyMetadata(DefaultTabName));

        public static readonly DependencyProperty TabStopHeaderProperty =
            DependencyProperty.Register("TabStopHeader", typeof(bool), typeof(GroupDefinition),
                new PropertyMetadata(false));

        public static readonly DependencyProperty GroupNameProperty =
            DependencyProperty.Register(nameof(GroupName), typeof(string), typeof(GroupDefinition),
                new PropertyMetadata(null));

        /// <summary>
        /// Thickness is a struct, so each group gets its own copy of this shared default of 6 on
        /// every side.
        /// </summary>
        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.Register("Padding", typeof(Thickness), typeof(GroupDefinition),
                new PropertyMetadata(new Thickness(6, 6, 6, 6)));

        /// <summary>
        /// The callback runs only when the effective value changes, so setting Visible on a group
        /// that is already Visible raises no event.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty = DependencyProperty.Register("Visibility",
            typeof(Visibility), typeof(GroupDefinition), new PropertyMetadata(Visibility.Visible, PropertyChangedCallback));

        /// <summary>
        /// The default leaves 5 units below the group and nothing on the other sides.
        /// </summary>
        public static readonly DependencyProperty MarginProperty =
            DependencyProperty.Register("Margin", typeof(Thickness), typeof(GroupDefinition),
                new PropertyMetadata(new Thickness(0, 0, 0, 5)));

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption",
            typeof(string), typeof(GroupDefinition), new PropertyMetadata(null));

        /// <summary>
        /// Auto by default; a pixel or star GridLength can be set instead for panels that share
        /// space.
        /// </summary>
        public static readonly DependencyProperty PanelHeightProperty =
            DependencyProperty.Register("PanelHeight", typeof(GridLength), typeof(GroupDefinition),
                new PropertyMetadata(GridLength.Auto));

        public static readonly DependencyProperty IsResizableProperty =
            DependencyProperty.Register("IsResizable", typeof(bool), typeof(GroupDefinition),
                new PropertyMetadata(false));

        /// <summary>
        /// Registered as a double with the 0.0 literal, for the same type-matching reason as any
        /// other double default.
        /// </summary>
        public static readonly DependencyProperty MinHeightProperty = DependencyProperty.Register("MinHeight",
            typeof(double), typeof(GroupDefinition), new PropertyMetadata(0.0));

        public static readonly DependencyProperty IsCollapsedProperty =
            DependencyProperty.Register("IsCollapsed", typeof(bool), typeof(GroupDefinition),
                new PropertyMetadata(false));

        public static readonly DependencyProperty GridSplitterColorProperty =
            DependencyProperty.Register("GridSplitterColor", typeof(Brush), typeof(GroupDefinition),
                new PropertyMetadata(null));

        public static readonly DependencyProperty ContentBackgroundColorProperty =
            DependencyProperty.Register("ContentBackgroundColor", typeof(Brush), typeof(GroupDefinition),
                new PropertyMetadata(null));

        public static readonly DependencyProperty TabHeaderTemplateProperty =
            DependencyProperty.Register("TabHeaderTemplate", typeof(DataTemplate), typeof(GroupDefinition),
                new PropertyMetadata(null));

        
        /// <summary>
        /// Stored only; nothing in this class uses it.
        /// </summary>
        public static readonly DependencyProperty FeatureNameProperty =
            DependencyProperty.Register("FeatureName", typeof(string), typeof(GroupDefinition),
                new PropertyMetadata(null));
        

        /// <summary>
        /// The type check guards the cast. Only GroupDefinition instances, including subclasses,
        /// carry this registration, so in practice the check passes.
        /// </summary>
        static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (dependencyObject is GroupDefinition target)
            {
                target.RaiseVisibilityChangedEvent();
            }
        }

        public Thickness Margin
        {
            get { return (Thickness)GetValue(MarginProperty); }
            set { SetValue(MarginProperty, value); }
        }

        /// <summary>
        /// Padding between a border and its content.
        /// </summary>
        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }

        public string TabName
        {
            get { return (string)GetValue(TabNameProperty); }
            set { SetValue(TabNameProperty, value); }
        }

        public bool TabStopHeader
        {
            get { return (bool)GetValue(TabStopHeaderProperty); }
            set { SetValue(TabStopHeaderProperty, value); }
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public GridLength PanelHeight
        {
            get { return (GridLength)GetValue(PanelHeightProperty); }
            set { SetValue(PanelHeightProperty, value); }
        }

        public bool IsResizable
        {
            get { return (bool)GetValue(IsResizableProperty); }
            set { SetValue(IsResizableProperty, value); }
        }

        public bool IsCollapsed
        {
            get { return (bool)GetValue(IsCollapsedProperty); }
            set { SetValue(IsCollapsedProperty, value); }
        }

        public Brush GridSplitterColor
        {
            get { return (Brush)GetValue(GridSplitterColorProperty); }
            set { SetValue(GridSplitterColorProperty, value); }
        }

        public Brush ContentBackgroundColor
        {
            get { return (Brush)GetValue(ContentBackgroundColorProperty); }
            set { SetValue(ContentBackgroundColorProperty, value); }
        }

        public DataTemplate TabHeaderTemplate
        {
            get { return (DataTemplate)GetValue(TabHeaderTemplateProperty); }
            set { SetValue(TabHeaderTemplateProperty, value); }
        }

        /// <summary>
        /// Hides nothing inherited from ContentElement, which has no Visibility, so this value
        /// alone governs the VisibilityChanged event.
        /// </summary>
        public Visibility Visibility
        {
            get { return (Visibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        /// <summary>
        /// With Bubble routing the event starts at this element and travels up through its parents.
        /// A containing panel can therefore listen once with AddHandler for all of its groups.
        /// </summary>
        public static readonly RoutedEvent VisibilityChangedEvent =
            EventManager.RegisterRoutedEvent("VisibilityChanged", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(GroupDefinition));

        public event RoutedEventHandler VisibilityChanged
        {
            add { AddHandler(VisibilityChangedEvent, value); }
            remove { RemoveHandler(VisibilityChangedEvent, value); }
        }

        public string FeatureName
        {
            get { return (string)GetValue(FeatureNameProperty); }
            set { SetValue(FeatureNameProperty, value); }
        }

        /// <summary>
        /// The group passes itself as the source, so handlers can tell which group changed from
        /// e.Source.
        /// </summary>
        private void RaiseVisibilityChangedEvent()
        {
            RoutedEventArgs visibilityChangedArgs = new RoutedEventArgs(VisibilityChangedEvent, this);
            RaiseEvent(visibilityChangedArgs);
        }
    }
}
