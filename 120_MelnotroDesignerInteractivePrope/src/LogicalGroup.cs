/*
 * A UserControl that hosts a group of controls and gives them their own name scope. On every
 * Loaded event it walks its descendants and registers each newly seen Name, so FindName within the
 * group resolves them. DelayedLoad and Delay are inherited down the element tree. While
 * DelayedLoad is true, each arrange pass schedules a check after Delay, and that check clears the
 * flag once the group is visible. Setting CaptionUiElement passes the new element and this group
 * to Utils.LinkVisibilityBinding. ApplyTemplate(bool) clears DelayedLoad during warm-up before
 * applying the template.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts.Views;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Data;
using Panel = System.Windows.Controls.Panel;

namespace Melnotro.Designer.InteractiveProperties.Views;

public class LogicalGroup : UserControl, IUserControl
{
    public static readonly DependencyProperty CaptionUiElementProperty;
    public static readonly DependencyProperty MaxHeightInDialogProperty;
    public static readonly DependencyProperty DelayedLoadProperty;
    public static readonly DependencyProperty DelayProperty;

    /// <summary>
    /// The fields are assigned here, before first use of the type, so every registration exists
    /// before any instance reads it.
    /// </summary>
    static LogicalGroup()
    {
        CaptionUiElementProperty = DependencyProperty.Register(nameof(CaptionUiElement), typeof(FrameworkElement),
            typeof(LogicalGroup), new PropertyMetadata(null, CaptionUiChanged));

        MaxHeightInDialogProperty = DependencyProperty.Register("MaxHeightInDialog", typeof(double),
            typeof(LogicalGroup), new PropertyMetadata(double.NaN));

        // Inherits lets a value set on an ancestor reach descendants that have no value of their
        // own, so a single outer setting controls nested groups.
        DelayedLoadProperty =
            DependencyProperty.Register(nameof(DelayedLoad), typeof(bool), typeof(LogicalGroup),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        DelayProperty =
           DependencyProperty.Register(nameof(Delay), typeof(TimeSpan), typeof(LogicalGroup),
               new FrameworkPropertyMetadata(TimeSpan.FromMilliseconds(300), FrameworkPropertyMetadataOptions.Inherits));

        // Makes WPF look up the theme style keyed by LogicalGroup instead of the one for
        // UserControl.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(LogicalGroup), new FrameworkPropertyMetadata(typeof(LogicalGroup)));
    }

    private static void CaptionUiChanged(DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs arg)
    {
        // When CaptionUiElement is cleared, NewValue is null and null is passed on.
        Utils.LinkVisibilityBinding((DependencyObject)arg.NewValue, dependencyObject);
    }

    /// <summary>
    /// Names already registered in this scope. Loaded can fire again when the control re-enters the
    /// tree, and RegisterName throws for a name that is already present.
    /// </summary>
    private readonly List<string> scope = new List<string>();
    public LogicalGroup()
    {
        // With a scope of its own, RegisterName and FindName work inside this group, and its names
        // do not clash with those outside it.
        NameScope.SetNameScope(this, new NameScope());
        //MinWidth and MinHeight is set to 1 instead of 0, to set same size for 2 different LogicalGroup with/without controls
        MinWidth = 1;
        MinHeight = 1;

        // NOTE: This mechanism is used for controls' naming. It registers them in the scope
        Loaded += (s, e) =>
        {
            Dictionary<FrameworkElement, int> elements = new Dictionary<FrameworkElement, int>();
            // Descendant elements are collected as the dictionary's keys; only the keys are used
            // below.
            Utils.FindChildren(elements, null, this, 0, false);
            foreach (var element in elements.Keys)
            {
                // Unnamed elements are skipped. When two descendants share a name, only the first
                // one met is registered.
                if (!string.IsNullOrEmpty(element.Name) && !scope.Contains(element.Name))
                {
                    scope.Add(element.Name);
                    RegisterName(element.Name, element);
                }
            }
        };
    }

    ///<summary>
    /// Determines whether to delay loading group content until it becomes visible 
    /// </summary>
    public bool DelayedLoad
    {
        get { return (bool)GetValue(DelayedLoadProperty); }
        set { SetValue(DelayedLoadProperty, value); }
    }

    /// <summary>
    /// If <see cref="DelayedLoad"/> is enabled, specifies how long should the view wait after becoming visible until the group is rendered.
    /// </summary>
    public TimeSpan Delay
    {
        get { return (TimeSpan)GetValue(DelayProperty); }
        set { SetValue(DelayProperty, value); }
    }

    /// <summary>
    /// Arrange can run many times, and each pass schedules another delayed check while DelayedLoad
    /// is still true.
    /// </summary>
    protected override Size ArrangeOverride(Size arrangeBounds)
    {
        ProcessDelayedLoad();

        return base.ArrangeOverride(arrangeBounds);
    }

    private void ProcessDelayedLoad()
    {
        if (DelayedLoad)
        {
            // Example: a Delay of 300.7 ms becomes 300, because the int cast drops the fraction.
            // The check is repeated inside the callback because visibility may change during the
            // wait; if the group is not visible, the flag stays set and a later arrange tries
            // again.
            this.DelayedExecute((int) Delay.TotalMilliseconds, () =>
            {
                if (this.DelayedLoad && this.IsVisible)
                {
                    // A local false overrides any inherited true, and descendants that inherit
                    // from this group see false as well.
                    this.DelayedLoad = false;
                }
            });
        }
    }

    public double MaxHeightInDialog
    {
        get { return (double)GetValue(MaxHeightInDialogProperty); }
        set { SetValue(MaxHeightInDialogProperty, value); }
    }

    public FrameworkElement CaptionUiElement
    {
        get { return (FrameworkElement) GetValue(CaptionUiElementProperty); }
        set { SetValue(CaptionUiElementProperty, value); }
    }
    public string GroupName { get; set; }

    public object Caption { get; set; }

    public bool Fill { get; set; }

    public bool ControlPadding { get; set; }
    /// <summary>
    /// Always false, whatever Caption holds.
    /// </summary>
    public bool DisplaysCaption()
    {
        return false;
    }

    /// <summary>
    /// Warm-up clears DelayedLoad first, so content is not deferred. The base ApplyTemplate's own
    /// result is discarded, and this method returns true in every case.
    /// </summary>
    public bool ApplyTemplate(bool isWarmup)
    {
        if (isWarmup)
        {
            DelayedLoad = false;
        }
        ApplyTemplate();
        return true;
    }
}
