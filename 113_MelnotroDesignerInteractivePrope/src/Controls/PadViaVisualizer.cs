/*
 * Previews a PCB pad or via by hosting a pad/via painter form inside a Windows Forms control that
 * is wrapped in an ExternalFormComponent. Setting PadViaDataObject queues a rebuild at
 * ContextIdle. The rebuild reuses the painter form already in the component, or asks the "PCB"
 * server module to create one, then applies the background colour, reads Is3D back and passes the
 * source primitive by handle. Any failure is reported through the read-only IsMissingPadVia and
 * MissingPadViaDetails. OnApplyTemplate exposes the component's handle as PcbComponentHandle, and
 * the base preview receives its keys through ShowPreviewKey and SourcePrimitiveKey.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Common.Views.Utilities;
using DXP;
using RT_ClientServerInterface;
using RT_PCB;
using Brush = System.Windows.Media.Brush;
using CornerRadius = System.Windows.CornerRadius;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;
using UserControl = System.Windows.Forms.UserControl;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls;

public class PadViaVisualizer : PcbStylePreview
{
    public const double DefaultHostHeight = 165;

    /// <summary>
    /// Default key "ShowPadStylePreview" reaches the base preview through the ShowPreviewKey
    /// override.
    /// </summary>
    public static readonly DependencyProperty ShowPreviewPropertyKeyProperty =
        DependencyProperty.Register(nameof(ShowPreviewPropertyKey), typeof(string), typeof(PadViaVisualizer),
            new PropertyMetadata("ShowPadStylePreview"));

    public static readonly DependencyProperty PcbControlProperty =
        DependencyProperty.Register(nameof(PcbControl), typeof(System.Windows.Forms.Control), typeof(PadViaVisualizer),
            new PropertyMetadata(null));

    public static readonly DependencyProperty PadViaDataObjectProperty =
        DependencyProperty.Register(nameof(PadViaDataObject), typeof(PadViaVisualizerData), typeof(PadViaVisualizer),
            new PropertyMetadata(null, PadViaDataChanged));

    public static readonly DependencyProperty CornerRadiusProperty =
        DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(PadViaVisualizer),
            new PropertyMetadata(new CornerRadius(4)));

    public static readonly DependencyProperty Is3DProperty =
        DependencyProperty.Register(nameof(Is3D), typeof(bool), typeof(PadViaVisualizer), new PropertyMetadata(true));

    /// <summary>
    /// AffectsMeasure makes each new HostHeight trigger a fresh measure pass.
    /// </summary>
    public static readonly DependencyProperty HostHeightProperty = DependencyProperty.Register(nameof(HostHeight),
        typeof(double), typeof(PadViaVisualizer), new FrameworkPropertyMetadata(DefaultHostHeight,
            FrameworkPropertyMetadataOptions.AffectsMeasure));

    public static readonly DependencyProperty BackgroundColorProperty = DependencyProperty.Register(
        nameof(BackgroundColor), typeof(Brush), typeof(PadViaVisualizer),
        new PropertyMetadata(Brushes.Transparent));

    /// <summary>
    /// Read-only to outside code; in this class only OnApplyTemplate sets it, from the wrapped
    /// component's handle.
    /// </summary>
    public static readonly DependencyPropertyKey PcbComponentHandlePropertyKey =
        DependencyProperty.RegisterReadOnly(nameof(PcbComponentHandle),
            typeof(IntPtr), typeof(PadViaVisualizer), new PropertyMetadata(IntPtr.Zero));

    public static readonly DependencyProperty PcbComponentHandleProperty =
        PcbComponentHandlePropertyKey.DependencyProperty;

    /// <summary>
    /// Set only by PadDataChangedInternal: true after a failed rebuild, false after a successful
    /// one.
    /// </summary>
    public static readonly DependencyPropertyKey IsMissingPadViaKey =
        DependencyProperty.RegisterReadOnly(nameof(IsMissingPadVia), typeof(bool), typeof(PadViaVisualizer),
            new PropertyMetadata(false));

    public static readonly DependencyProperty IsMissingPadViaProperty = IsMissingPadViaKey.DependencyProperty;

    public static readonly DependencyPropertyKey MissingPadViaDetailsKey =
        DependencyProperty.RegisterReadOnly(nameof(MissingPadViaDetails), typeof(string), typeof(PadViaVisualizer),
            new PropertyMetadata());

    public static readonly DependencyProperty MissingPadViaDetailsProperty = MissingPadViaDetailsKey.DependencyProperty;

    /// <summary>
    /// Created once in the constructor around the first PcbControl; every painter form built later
    /// is placed into this same component.
    /// </summary>
    private DXP.ExternalFormComponent PcbComponent { get; }

    /// <summary>
    /// UserControl here is the Windows Forms alias, so PcbControl's null default is replaced by a
    /// WinForms host before the component wraps it.
    /// </summary>
    public PadViaVisualizer()
    {
        PcbControl = new UserControl();
        PcbComponent = new DXP.ExternalFormComponent(PcbControl);
    }

    protected override string ShowPreviewKey => ShowPreviewPropertyKey;
    /// <summary>
    /// Any primitive that isn't an IPCB_Pad, a null data object included, reports "Via".
    /// </summary>
    protected override string SourcePrimitiveKey => PadViaDataObject?.SourcePrimitive is IPCB_Pad ? "Pad" : "Via";

    public string ShowPreviewPropertyKey
    {
        get => (string)GetValue(ShowPreviewPropertyKeyProperty);
        set => SetValue(ShowPreviewPropertyKeyProperty, value);
    }

    public System.Windows.Forms.Control PcbControl
    {
        get => (System.Windows.Forms.Control)GetValue(PcbControlProperty);
        set => SetValue(PcbControlProperty, value);
    }

    public PadViaVisualizerData PadViaDataObject
    {
        get => (PadViaVisualizerData)GetValue(PadViaDataObjectProperty);
        set => SetValue(PadViaDataObjectProperty, value);
    }

    public CornerRadius CornerRadius
    {
        get => (CornerRadius)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }

    public double HostHeight
    {
        get => (double)GetValue(HostHeightProperty);
        set => SetValue(HostHeightProperty, value);
    }

    public bool Is3D
    {
        get => (bool)GetValue(Is3DProperty);
        set => SetValue(Is3DProperty, value);
    }

    public System.Windows.Media.Brush BackgroundColor
    {
        get => (System.Windows.Media.Brush)GetValue(BackgroundColorProperty);
        set => SetValue(BackgroundColorProperty, value);
    }

    public IntPtr PcbComponentHandle
    {
        get => (IntPtr)GetValue(PcbComponentHandleProperty);
        private set => SetValue(PcbComponentHandlePropertyKey, value);
    }

    public bool IsMissingPadVia
    {
        get => (bool)GetValue(IsMissingPadViaProperty);
        private set => SetValue(IsMissingPadViaKey, value);
    }

    public string MissingPadViaDetails
    {
        get => (string)GetValue(MissingPadViaDetailsProperty);
        private set => SetValue(MissingPadViaDetailsKey, value);
    }


    private static void PadViaDataChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        if (obj is PadViaVisualizer visualizer)
        {
            var padData = args.NewValue as PadViaVisualizerData;
            visualizer.PadDataChanged(padData);
        }
    }


    /// <summary>
    /// Captures this padData and queues the rebuild at ContextIdle on the current thread's
    /// dispatcher; several quick changes each queue their own rebuild, and these run in order, so
    /// the last value ends up shown.
    /// </summary>
    private void PadDataChanged(PadViaVisualizerData padData)
    {
        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
            System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
            {
                PadDataChangedInternal(padData);
            }));
    }

    /// <summary>
    /// Any failure while building the preview is swallowed and reported only through
    /// IsMissingPadVia and MissingPadViaDetails.
    /// </summary>
    private void PadDataChangedInternal(PadViaVisualizerData padData)
    {
        try
        {
            DisplayPadVia(padData);
            // On success only the flag resets; MissingPadViaDetails keeps the text of the last
            // error.
            IsMissingPadVia = false;
        }
        catch (Exception ex)
        {
            IsMissingPadVia = true;
            MissingPadViaDetails = ex.Message;
        }
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        PcbComponentHandle = PcbComponent.Handle;
    }

    /// <summary>
    /// Returns the form the component should host: null when there is no data, primitive or PCB
    /// server, otherwise a painter loaded with padData's primitive.
    /// </summary>
    private IExternalForm? GetDisplayPadView(PadViaVisualizerData padData)
    {
        // No data or primitive: the current painter, if there is one, is emptied and null is
        // returned, so DisplayPadVia passes null to the component.
        if (padData == null || padData.SourcePrimitive == null)
        {
            var padPainterView = PcbComponent?.GetExternalForm() as IPCB_PadViaPainterView;
            padPainterView?.SetPadViaByHandle(null);
            return null;
        }

        var server = PcbServer;
        // Without a PCB server nothing is built and the component receives null.
        if (server == null)
        {
            return null;
        }

        IExternalForm padPainterForm = null;
        // Reuses the painter already hosted and refreshes its primitive; a new one is created from
        // the server only when the component holds no form yet.
        if (PcbComponent?.GetExternalForm() == null)
        {
            padPainterForm = (IExternalForm)server.CreatePadViaPainter();
        }
        else
        {
            padPainterForm = PcbComponent?.GetExternalForm();
            (padPainterForm as IPCB_PadViaPainterView)?.UpdatePrimitive();
        }

        // A form that isn't an IPCB_PadViaPainterView throws here, and PadDataChangedInternal
        // turns that into IsMissingPadVia.
        var view = (IPCB_PadViaPainterView)padPainterForm;
        // Only solid brushes reach the painter, and only as R, G and B; alpha is not passed.
        if (BackgroundColor is SolidColorBrush bgColor)
        {
            view.SetState_BkColor(bgColor.Color.R, bgColor.Color.G, bgColor.Color.B);
        }
        // Is3D is read back from the painter, overwriting any value set from outside.
        Is3D = view.GetIs3D();
        view.SetPadViaByHandle(padData.SourcePrimitive);

        return padPainterForm;
    }

    /// <summary>
    /// A null or empty config leaves the painter's view as it is.
    /// </summary>
    private void ConfigView(IPCB_PadViaPainterView padPainterView, string config)
    {
        if (string.IsNullOrEmpty(config))
        {
            return;
        }

        padPainterView.ConfigView(config);
    }

    /// <summary>
    /// Passes GetDisplayPadView's result, null included, straight to the component.
    /// </summary>
    private void DisplayPadVia(PadViaVisualizerData data)
    {
        var externalForm = GetDisplayPadView(data);
        PcbComponent.SetExternalForm(externalForm);
    }

    /// <summary>
    /// The "PCB" module is looked up on every access; PcbServer is null unless that module
    /// implements IPCB_ServerInterface.
    /// </summary>
    private IServerModule? PcbServerModule => GlobalVars.Client.GetServerModuleByName("PCB");
    private IPCB_ServerInterface? PcbServer => PcbServerModule as IPCB_ServerInterface;
    private IExternalForm? ExternalForm => PcbComponent?.GetExternalForm();
}
