/*
 * A status bar user control whose layout depends on the Type property. Each dependency-property
 * callback writes straight into a named child element. A Type change resets the children with
 * SetDefaultStates and then rebuilds the layout for that type. Message, button text and command
 * are pushed to their elements as soon as they change, whatever the current type, and are copied
 * again when Type changes.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Views.HealthCheck;

using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Melnotro.Controls.Wpf.Helpers;

/// <summary>
/// Basic status bar to show problems and progress.
/// </summary>
public partial class HealthCheckStatusBar
{
    /// <summary>
    /// None collapses the whole control. Loading shows the loading indicator instead of the icon,
    /// and NotificationWithAction is the only type that shows the action button.
    /// </summary>
    public enum StatusBarType
    {
        None,
        Success,
        Error,
        Loading,
        NotificationWithAction
    }

    /// <summary>
    /// Its callback copies the new text into the text block; a value that is not a string becomes
    /// null.
    /// </summary>
    public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
        "Message",
        typeof(string),
        typeof(HealthCheckStatusBar),
        new FrameworkPropertyMetadata(MessagePropertyChangedCallback) { DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

    /// <summary>
    /// Default is Success. WPF raises the callback only when the value changes, so a new instance
    /// reports Success but shows the collapsed layout from SetDefaultStates until Type is set to a
    /// different value.
    /// </summary>
    public static readonly DependencyProperty StatusBarTypeProperty = DependencyProperty.Register(
        "Type",
        typeof(StatusBarType),
        typeof(HealthCheckStatusBar),
        new PropertyMetadata(StatusBarType.Success, StatusBarTypePropertyChangedCallback));

    /// <summary>
    /// Updates the action button text, if one is visible.
    /// </summary>
    public static readonly DependencyProperty ActionButtonTextProperty = DependencyProperty.Register(
        "ActionButtonText",
        typeof(string),
        typeof(HealthCheckStatusBar),
        new FrameworkPropertyMetadata(ActionButtonTextPropertyChangedCallback) { DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

    /// <summary>
    /// Updates the action button command, if one is visible.
    /// </summary>
    public static readonly DependencyProperty ActionButtonCommandProperty = DependencyProperty.Register(
        "ActionButtonCommand",
        typeof(ICommand),
        typeof(HealthCheckStatusBar),
        new FrameworkPropertyMetadata(ActionButtonCommandPropertyChangedCallback) { DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

    #region Ctor

    /// <summary>
    /// SetDefaultStates has to run after InitializeComponent, because the named elements it touches
    /// exist only from then on.
    /// </summary>
    public HealthCheckStatusBar()
    {
        InitializeComponent();
        SetDefaultStates();
    }

    #endregion

    #region Properties

    public string Message
    {
        get => (string)GetValue(MessageProperty);
        set => SetValue(MessageProperty, value);
    }

    public StatusBarType Type
    {
        get => (StatusBarType)GetValue(StatusBarTypeProperty);
        set => SetValue(StatusBarTypeProperty, value);
    }

    public string ActionButtonText
    {
        get => (string)GetValue(ActionButtonTextProperty);
        set => SetValue(ActionButtonTextProperty, value);
    }

    public ICommand ActionButtonCommand
    {
        get => (ICommand)GetValue(ActionButtonCommandProperty);
        set => SetValue(ActionButtonCommandProperty, value);
    }

    #endregion

    #region Private methods

    private static void MessagePropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
    {
        if (dependencyObject is HealthCheckStatusBar statusBar)
        {
            statusBar.MessageTextBlock.Text = eventArgs.NewValue as string;
        }
    }

    private static void StatusBarTypePropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
    {
        if (dependencyObject is HealthCheckStatusBar statusBar)
        {
            UpdateProperties(statusBar);
        }
    }

    private static void ActionButtonTextPropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
        if (dependencyObject is HealthCheckStatusBar statusBar)
        {
            statusBar.ActionButton.Content = e.NewValue as string;
        }
    }

    private static void ActionButtonCommandPropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
    {
        if (dependencyObject is HealthCheckStatusBar statusBar)
        {
            statusBar.ActionButton.Command = eventArgs.NewValue as ICommand;
        }
    }

    /// <summary>
    /// Order matters: the reset clears everything first, then the icon (except for Loading), the
    /// message and the control itself are made visible, and the switch adds what each type needs.
    /// For example, Error ends with a 12x12 warning icon filled with ErrorBrush. None undoes the
    /// visibility by collapsing the whole control.
    /// </summary>
    private static void UpdateProperties(HealthCheckStatusBar statusBar)
    {
        statusBar.SetDefaultStates();

        var statusBarType = statusBar.Type;

        if (statusBarType != StatusBarType.Loading)
        {
            statusBar.IconPath.Visibility = Visibility.Visible;
        }

        statusBar.MessageTextBlock.Visibility = Visibility.Visible;
        statusBar.MessageTextBlock.Text = statusBar.Message;
        statusBar.Visibility = Visibility.Visible;

        switch (statusBarType)
        {
            case StatusBarType.None:
                statusBar.Visibility = Visibility.Collapsed;
                break;
            case StatusBarType.Success:
                // FindResource throws if the key cannot be resolved, and the as cast yields null
                // if the resource is not a Geometry.
                statusBar.IconPath.Data = statusBar.FindResource("CheckGeometry") as Geometry;
                statusBar.IconPath.Width = 8;
                statusBar.IconPath.Height = 6;
                statusBar.IconPath.Fill = ResourceHelper.GetSolidBrushByKey("SuccessBrush");
                break;
            case StatusBarType.Error:
                statusBar.IconPath.Data = statusBar.FindResource("WarningGeometry") as Geometry;
                statusBar.IconPath.Width = 12;
                statusBar.IconPath.Height = 12;
                statusBar.IconPath.Fill = ResourceHelper.GetSolidBrushByKey("ErrorBrush");
                break;
            case StatusBarType.Loading:
                statusBar.LoadingIndicator.Visibility = Visibility.Visible;
                break;
            // Text and command are copied again here because they may have been set while the
            // button was collapsed; this type also swaps the background, which the next reset
            // restores.
            case StatusBarType.NotificationWithAction:
                statusBar.ActionButton.Visibility = Visibility.Visible;
                statusBar.ActionButton.Content = statusBar.ActionButtonText;
                statusBar.ActionButton.Command = statusBar.ActionButtonCommand;
                statusBar.MainBorder.Background = ResourceHelper.GetSolidBrushByKey("TourBackgroundBrush");
                statusBar.IconPath.Data = statusBar.FindResource("WarningGeometry") as Geometry;
                statusBar.IconPath.Width = 16;
                statusBar.IconPath.Height = 16;
                statusBar.IconPath.Fill = ResourceHelper.GetSolidBrushByKey("ContentControlBlueBrush");
                break;
        }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Restores the header background and collapses the indicator, icon, message and button. It
    /// does not touch the control's own Visibility or the icon's geometry, size or fill.
    /// </summary>
    public void SetDefaultStates()
    {
        this.MainBorder.Background = ResourceHelper.GetSolidBrushByKey("HeaderBackgroundBrush");
        this.LoadingIndicator.Visibility = Visibility.Collapsed;
        this.IconPath.Visibility = Visibility.Collapsed;
        this.MessageTextBlock.Visibility = Visibility.Collapsed;
        this.LoadingIndicator.Visibility = Visibility.Collapsed;
        this.ActionButton.Visibility = Visibility.Collapsed;
    }

    #endregion
}
