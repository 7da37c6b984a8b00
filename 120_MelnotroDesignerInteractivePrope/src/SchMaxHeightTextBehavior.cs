/*
 * Attached behavior that caps a TextBox's MaxHeight at the host panel's ActualHeight minus Delta
 * and keeps it current as the panel resizes. Setting HostPanel or Delta runs OnHostPanelChanged.
 * That method unhooks the previous SizeChanged handler, kept in a private attached property. It
 * then lays the panel out once, applies the height, and hooks a new handler.
 */
using System.Windows;

using Melnotro.Controls.Wpf;

using DevExpress.Xpf.Core;

namespace Melnotro.Designer.InteractiveProperties.Views;

public static class SchMaxHeightTextBehavior
{
    public static readonly DependencyProperty HostPanelProperty = DependencyProperty.RegisterAttached(
        "HostPanel", typeof(PanelProperties), typeof(SchMaxHeightTextBehavior), new UIPropertyMetadata(null, OnHostPanelChanged));
        
    public static readonly DependencyProperty DeltaProperty = DependencyProperty.RegisterAttached(
        "Delta", typeof(int), typeof(SchMaxHeightTextBehavior), new UIPropertyMetadata(100, OnHostPanelChanged));

    private static readonly DependencyProperty SizeHandlerProperty = DependencyProperty.RegisterAttached(
        "SizeHandler", typeof(RoutedEventHandler), typeof(SchMaxHeightTextBehavior), new UIPropertyMetadata(null));

    public static PanelProperties GetHostPanel(DependencyObject obj)
    {
        return (PanelProperties) obj.GetValue(HostPanelProperty);
    }
 
    public static void SetHostPanel(DependencyObject obj, PanelProperties value)
    {
        obj.SetValue(HostPanelProperty, value);
    }
 
    public static int GetDelta(DependencyObject obj)
    {
        return (int) obj.GetValue(DeltaProperty);
    }
 
    public static void SetDelta(DependencyObject obj, int value)
    {
        obj.SetValue(DeltaProperty, value);
    }

    private static void OnHostPanelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var textbox = d as TextBox;
        var panel = GetHostPanel(d) ;
        var delta = GetDelta(d);

        // When Delta changes, the panel is unchanged, so the old handler is removed from the
        // current panel; when HostPanel changes, it is removed from the previous one.
        var oldPanel = e.Property == HostPanelProperty ? e.OldValue as PanelProperties : panel;
        if (d.GetValue(SizeHandlerProperty) is RoutedEventHandler oldHandler)
        {
            oldPanel?.RemoveHandler(FrameworkElement.SizeChangedEvent, oldHandler);
            d.ClearValue(SizeHandlerProperty);
        }

        // If the target is not a TextBox or HostPanel is null, only the old handler is removed and
        // nothing new is attached.
        if (textbox != null && panel != null)
        {
            UpdatePanelLayout(panel, textbox);

            // A new SizeChanged handler replaces the previous one every time HostPanel or Delta changes.
            // The delta is captured at the time the handler is added.
            var handler = new RoutedEventHandler((_, _) => { UpdateTextBoxMeasure(panel, delta, textbox); });
            d.SetValue(SizeHandlerProperty, handler);
            // Passing true makes the handler run even when SizeChanged was already marked handled.
            panel.AddHandler(FrameworkElement.SizeChangedEvent, handler, true);
        }
    }

    private static void UpdateTextBoxMeasure(PanelProperties panel, int delta, TextBox textbox)
    {
        // With the default Delta of 100 and a panel 300 high, MaxHeight becomes 200; a panel 150
        // high gives 50, which rises to MinHeight if MinHeight is larger.
        var height = panel.ActualHeight - delta;
            
        // Set MaxHeight of TextBox by Host Panel ActualHeight
        textbox.MaxHeight =  height < textbox.MinHeight ? textbox.MinHeight : height;
            
        // Прекрасное решение (!!!) https://supportcenter.devexpress.com/ticket/details/t965172
        textbox.InvalidateArrange();

        textbox.InvalidateMeasureEx();
    }

    private static void UpdatePanelLayout(PanelProperties panel, TextBox textbox)
    {
        // Forces a synchronous layout pass so ActualHeight is current before the first MaxHeight
        // is computed.
        panel.InvalidateMeasure();
        panel.InvalidateArrange();
        panel.UpdateLayout();

        var delta = GetDelta(textbox);
        
        UpdateTextBoxMeasure(panel, delta, textbox);
    }
}
