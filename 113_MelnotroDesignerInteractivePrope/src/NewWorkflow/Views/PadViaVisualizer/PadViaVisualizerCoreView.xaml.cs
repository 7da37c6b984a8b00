/*
 * Shows a native pad/via painter inside a WinForms host. Each change of PadViaDataObject asks for
 * a rebuild, and the updateDisplayScheduled flag merges repeated requests into one dispatcher call
 * at ApplicationIdle priority. That call clears a painter that was set up before, then gets or
 * creates a painter from the PCB server module. It sets the painter's background from
 * ControlBorderBrush, gives it the source primitive, and makes the host visible. The
 * displayIsSetup flag records whether the painter currently holds a primitive.
 */
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;


using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls;

using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.PadViaVisualizer
{
    public partial class PadViaVisualizerCoreView
    {
        #region DependencyProperty

        public static readonly DependencyProperty PadViaDataObjectProperty =
            DependencyProperty.Register(nameof(PadViaDataObject), typeof(PadViaVisualizerData), typeof(PadViaVisualizerCoreView), new PropertyMetadata(null, PadViaDataChanged));

        /// <summary>
        /// Objects that are not this view are ignored; otherwise the rebuild is queued rather than
        /// done right away.
        /// </summary>
        private static void PadViaDataChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var c = obj as PadViaVisualizerCoreView;
            if (c is null) return;

            c.SetupDisplayDeferred();
        }

        #endregion

        #region properties

        public PadViaVisualizerData PadViaDataObject
        {
            get => (PadViaVisualizerData)GetValue(PadViaDataObjectProperty);
            set => SetValue(PadViaDataObjectProperty, value);
        }

        #endregion

        #region fields

        private DXP.ExternalFormComponent pcbComponent;
        private bool updateDisplayScheduled;
        private bool displayIsSetup;

        #endregion

        #region public methods

        /// <summary>
        /// An empty WinForms UserControl is wrapped in an ExternalFormComponent, and that
        /// component's handle is passed to the host. pcbComponent must exist before any rebuild
        /// runs, because SetupDisplay uses it.
        /// </summary>
        public PadViaVisualizerCoreView()
        {
            InitializeComponent();


            var userControl = new System.Windows.Forms.UserControl();
            WinFormsHost.ChildControl = userControl;
            pcbComponent = new DXP.ExternalFormComponent(userControl);
            WinFormsHost.ExternalFormHandle = pcbComponent.Handle;
        }
        #endregion public methods

        #region private methods

        /// <summary>
        /// Changes that arrive before the idle callback runs produce only one rebuild. That rebuild
        /// reads PadViaDataObject when it runs, so it uses the latest value.
        /// </summary>
        private void SetupDisplayDeferred()
        {
            if (updateDisplayScheduled) return;

            updateDisplayScheduled = true;
            Dispatcher.InvokeAsync(() =>
            {
                // Passing null first takes the primitive off the painter and resets displayIsSetup
                // before the new data is applied.
                if (displayIsSetup) SetupDisplay(null);
                SetupDisplay(PadViaDataObject);
                WinFormsHost.Visibility = System.Windows.Visibility.Visible;
                updateDisplayScheduled = false;
            }, DispatcherPriority.ApplicationIdle);
        }

        private void SetupDisplay(PadViaVisualizerData padViaDataObject)
        {
            IExternalForm drawModule = GetDisplayPadView(padViaDataObject);
            pcbComponent.SetExternalForm(drawModule);
        }
        
        /// <summary>
        /// Returns null when there is no data or no source primitive, after taking the primitive
        /// off any current painter. It also returns null when the PCB server module is not found.
        /// Otherwise it reuses the current painter, calling UpdatePrimitive on it, or creates a new
        /// one.
        /// </summary>
        private IExternalForm GetDisplayPadView(PadViaVisualizerData padData)
        {
            if (padData == null || padData.SourcePrimitive == null)
            {
                if (pcbComponent?.GetExternalForm() is RT_PCB.IPCB_PadViaPainterView drawModule)
                    drawModule.SetPadViaByHandle(null);
                displayIsSetup = false;
                return null;
            }

            if (!(DXP.GlobalVars.Client.GetServerModuleByName("PCB") is RT_PCB.IPCB_ServerInterface pcbServer)) return null;

            IExternalForm nativeForm = null;
            if (pcbComponent?.GetExternalForm() == null)
            {
                nativeForm = (RT_ClientServerInterface.IExternalForm)pcbServer.CreatePadViaPainter();
            }
            else
            {
                nativeForm = pcbComponent?.GetExternalForm();
                (nativeForm as RT_PCB.IPCB_PadViaPainterView)?.UpdatePrimitive();
            }

            var padViaView = (RT_PCB.IPCB_PadViaPainterView)nativeForm;
            var c = Melnotro.Controls.Wpf.Helpers.ResourceHelper.GetSolidBrushByKey("ControlBorderBrush");
            // Only the red, green and blue channels are passed; the brush alpha is dropped.
            padViaView.SetState_BkColor(c.Color.R, c.Color.G, c.Color.B);
            padViaView.SetPadViaByHandle(padData.SourcePrimitive);

            displayIsSetup = true;
            return nativeForm;
        }

        #endregion
    }
}
