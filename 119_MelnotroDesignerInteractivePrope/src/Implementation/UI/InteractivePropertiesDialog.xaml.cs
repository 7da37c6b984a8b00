/*
 * A modal WPF dialog that hosts a supplied user control and is driven by a DialogModelBase. The
 * model supplies OK enablement, help key, settings key and default size. The constructor is
 * private, so GetDialog creates instances and hooks Closing. Closing records whether DialogResult
 * was true and hides the window instead of closing it, so the same instance can be shown again.
 * GetResult clears the stored result, reports an analytics event, shows the dialog modally and
 * returns what the closing handler recorded.
 */
using System.Windows.Interop;
using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.Dialogs;
using Melnotro.Controls.Wpf.Extensions;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using DXP;
using RT_ClientServerInterface;
using RT_AnalyticsMonitorInterface;

namespace Melnotro.Designer.InteractiveProperties.Server.Implementation.UI
{
  /// <summary>
  /// Interaction logic for InteractivePropertiesDialog.xaml
  /// </summary>
  public partial class InteractivePropertiesDialog
  {
    private readonly DialogModelBase model;
    private bool result;

    /// <summary>
    /// Content that is not a UserControl becomes null in the presenter. A null view model makes the
    /// constructor throw.
    /// </summary>
    public static InteractivePropertiesDialog GetDialog(object content, SimpleDialogModel viewModel )
    {
      var dialog = new InteractivePropertiesDialog(content as UserControl, viewModel);
      dialog.Closing += OnClosing;

      return dialog;
    }

    private static void OnClosing(object sender, CancelEventArgs args)
    {
      var dialog = sender as InteractivePropertiesDialog;
      if (dialog == null)
      {
        return;
      }

      // A DialogResult that was never set counts as false.
      dialog.result = dialog.DialogResult.HasValue && dialog.DialogResult.Value;
      // Cancelling keeps the window alive; hiding it ends the modal ShowDialog call in GetResult.
      args.Cancel = true;
      dialog.Hide();
    }

    private InteractivePropertiesDialog(UserControl content, DialogModelBase model)
    {
      this.model = model ?? throw new ArgumentNullException(nameof(model));

      // The DataContext is set before InitializeComponent so that XAML bindings resolve against
      // the model.
      DataContext = model;
      InitializeComponent();

      Presenter.Content = content;
      // OK is enabled according to the model's CanAcceptFunc. Accept sets DialogResult to true,
      // which ends the modal loop and raises Closing.
      OkCommand = new SimpleCommand(Accept, model.CanAcceptFunc);

      if (model.HelpKey != null)
      {
        new HelpWindowDecorator(model.HelpKey).ApplyTo(this);
      }
    }

    public ICommand OkCommand
    {
      get
      {
        return (ICommand)GetValue(OkCommandProperty);
      }
      set
      {
        SetValue(OkCommandProperty, value);
      }
    }

    public static readonly DependencyProperty OkCommandProperty =
      DependencyProperty.Register(nameof(OkCommand), typeof(ICommand), typeof(InteractivePropertiesDialog), new PropertyMetadata(null));

    /// <summary>
    /// Persists window settings under the model's settings key, which ApplySettings reads on the
    /// next show.
    /// </summary>
    public void SaveWindowSettings()
    {
      this.SaveWindowSettings(model.SettingsKey);
    }

    /// <summary>
    /// Runs once the window handle exists, which the HwndSource lookup in SetRenderOptions
    /// requires.
    /// </summary>
    protected override void OnSourceInitialized(EventArgs e)
    {
      base.OnSourceInitialized(e);
      ApplySettings();
      SetRenderOptions(this);
    }

    /// <summary>
    /// Allows to specify additional custom render options for window
    /// </summary>
    /// <param name="element"></param>
    protected virtual void SetRenderOptions(UIElement element)
    {
      String type = "System.UI.SoftwareRender";
      var options = GlobalVars.Client.GetInternalOptions();
      // Software-only rendering applies only when the internal option exists and reads true, the
      // element is non-null, its source is an HwndSource, and that source has a composition
      // target.
      if (options.OptionExists(type) && options.ReadBoolean(type) && element != null)
      {
        PresentationSource presentationSource = PresentationSource.FromVisual(element) as HwndSource;

        if (presentationSource is HwndSource source)
        {
          HwndTarget hwndTarget = source.CompositionTarget;
          if (hwndTarget != null)
            hwndTarget.RenderMode = RenderMode.SoftwareOnly;
        }
      }
    }

    private void Accept()
    {
      DialogResult = true;
    }

    private void DialogContentPresenter_OnLoaded(object sender, RoutedEventArgs e)
    {
      // The subscription lasts while the presenter is loaded and is removed in the closed handler
      // below, so model-side accept requests reach the dialog only in that window.
      model.DialogAcceptRequested += Model_DialogAcceptRequested;
    }

    private void DialogContentPresenter_OnClosed(object sender, EventArgs e)
    {
      model.DialogAcceptRequested -= Model_DialogAcceptRequested;
    }

    private void Model_DialogAcceptRequested()
    {
      Accept();
    }
    /// <summary>
    /// Stored settings are tried only for a non-empty key. If the key is empty or nothing was
    /// applied, the model defaults are used instead.
    /// </summary>
    private void ApplySettings()
    {
      var settingsApplied = false;

      if (!string.IsNullOrEmpty(model.SettingsKey))
      {
        settingsApplied = this.TryApplyRegistrySettingsToTheWindow(model.SettingsKey, model.DefaultHeight, model.DefaultWidth);
      }

      if (!settingsApplied)
      {
        ApplyDefaultWindowSettings();
      }
    }


    private void ApplyDefaultWindowSettings()
    { 
      // Height and width are applied independently; a missing default leaves that dimension as the
      // XAML sets it.
      if (model.DefaultHeight.HasValue)
      {
        Height = model.DefaultHeight.Value;
      }

      if (model.DefaultWidth.HasValue)
      {
        Width = model.DefaultWidth.Value;
      }

      this.AdjustSizeToMouseScreen();
    }

    public void SetContent(object content)
    {
      Presenter.Content = content;
    }

    public object GetContent()
    {
      return Presenter.Content;
    }

    public void SetAdditionalBottomContent(object additionalContent)
    {
      AdditionalBottomContent.Content = additionalContent;
    }

    public object GetAdditionalBottomContent()
    {
      return AdditionalBottomContent.Content;
    }

    public bool GetResult()
    {
      // The result is cleared before each show so that an earlier acceptance does not carry into
      // this call.
      result = false;
      TrackFeatureAnalytic("Dialogs", "InteractiveProperties");
      ShowDialog();
      return result;
    }

    /// <summary>
    /// Send analytic about started feature
    /// </summary>
    /// <param name="featureName">Name of the feature group</param>
    /// <param name="featureValue">Name of feature</param>
    private void TrackFeatureAnalytic(string featureName, string featureValue)
    {
      // The event is sent only when the analytics monitor is reachable and enabled.
      var analyticsMonitor = GlobalVars.Client?.GetClientAPI()?.GetAnalyticsMonitor();
      if (analyticsMonitor != null && analyticsMonitor.GetEnabled())
      {
        analyticsMonitor?.TrackFeature(featureName, featureValue);
      }
    }
  }
}
