/*
 * Embeds a PCB external rule form, wrapped in a Windows Forms UserControl, into WPF and keeps the
 * bound rule's domain model in step with edits made in that form. When RuleFrameData changes and
 * ModelBridge is set, the bridge supplies the native rule. The PCB server module then returns that
 * rule's external form, which is placed in the frame, and a 200 ms timer starts. Each tick applies
 * the form's edits to the native rule and then copies them into the domain model through the
 * bridge. ModelBridge must be set before RuleFrameData, or no form is shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Melnotro.ConstraintsManager.Abstractions.Integrations.PcbIntegration;
using Melnotro.ConstraintsManager.Implementation.Rules;
using System.Windows.Forms;
using System;
using System.Windows.Threading;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.RuleFrame
{
    /// <summary>
    /// Wrapper class make PCB external form compatible with WPF layout system.
    /// </summary>
    public class PcbRuleFrameHost : System.Windows.Controls.UserControl
    {
        ///<summary>Normally you do not need to set this PCB control yourself.
        ///It is set to the Melnotro control that hosts PCB extension WPF user control.</summary>
        public static readonly DependencyProperty PcbControlProperty =
            DependencyProperty.Register(nameof(PcbControl), typeof(System.Windows.Forms.Control), typeof(PcbRuleFrameHost), new PropertyMetadata(null));

        /// <summary>
        /// Every new value runs RuleFrameDataChanged, which unbinds the previous rule and binds the
        /// new one.
        /// </summary>
        public static readonly DependencyProperty RuleFrameDataProperty =
            DependencyProperty.Register(
                nameof(RuleFrameData),
                typeof(BaseRuleData),
                typeof(PcbRuleFrameHost),
                new PropertyMetadata(null, RuleFrameDataChanged));
        /// <summary>
        /// Read-only to bindings; the value is written through this key in OnApplyTemplate.
        /// </summary>
        public static readonly DependencyPropertyKey PcbFrameHandlePropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(PcbFrameHandle), typeof(IntPtr), typeof(PcbRuleFrameHost), new PropertyMetadata(IntPtr.Zero));
        public static readonly DependencyProperty PcbFrameHandleProperty = PcbFrameHandlePropertyKey.DependencyProperty;
        public static readonly DependencyProperty BackgroundColorProperty =
            DependencyProperty.Register(nameof(BackgroundColor), typeof(System.Windows.Media.Brush), typeof(PcbRuleFrameHost), new PropertyMetadata(Brushes.Transparent));
        /// <summary>
        /// Bridge used to access database model.
        /// </summary>
        public static readonly DependencyProperty ModelBridgeProperty =
            DependencyProperty.Register(nameof(ModelBridge), typeof(IRuleModelBridge), typeof(PcbRuleFrameHost), new PropertyMetadata(null));

        
        /// <summary>
        /// Native rule for the current RuleFrameData, or null when none is bound; the Loaded
        /// handler and each tick check it before doing any work.
        /// </summary>
        private object ruleDataNative;

        static PcbRuleFrameHost()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PcbRuleFrameHost), new FrameworkPropertyMetadata(typeof(PcbRuleFrameHost)));
        }

        /// <summary>
        /// Bridge used to access database model.
        /// </summary>
        public IRuleModelBridge ModelBridge
        {
            get { return (IRuleModelBridge) GetValue(ModelBridgeProperty); }
            set { SetValue(ModelBridgeProperty, value); }
        }

        public System.Windows.Media.Brush BackgroundColor
        {
            get { return (System.Windows.Media.Brush)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        public BaseRuleData RuleFrameData
        {
            get { return (BaseRuleData)GetValue(RuleFrameDataProperty); }
            set { SetValue(RuleFrameDataProperty, value); }
        }

        public System.Windows.Forms.Control PcbControl
        {
            get { return (System.Windows.Forms.Control)GetValue(PcbControlProperty); }
            set { SetValue(PcbControlProperty, value); }
        }

        public IntPtr PcbFrameHandle
        {
            get { return (IntPtr)GetValue(PcbFrameHandleProperty); }
            private set { SetValue(PcbFrameHandlePropertyKey, value); }
        }

        private DXP.ExternalFormComponent PcbFrame { get; }

        /// <summary>
        /// The interval and Tick handler are set only when a rule is bound; until then starting the
        /// timer has no handler to run.
        /// </summary>
        private readonly DispatcherTimer updateExternalLayoutTimer = new DispatcherTimer(DispatcherPriority.Render);

        public PcbRuleFrameHost()
        {
            this.PcbControl = new System.Windows.Forms.UserControl();
            // PcbFrame is get-only, so it keeps wrapping the control created here even if
            // PcbControl is later set to another value.
            this.PcbFrame = new DXP.ExternalFormComponent(this.PcbControl);
            // Unloaded stops the copy-back timer and Loaded starts it again for the rule shown.
            Unloaded += OnUnloaded;
            Loaded += (s, e) => { if (ruleDataNative != null) updateExternalLayoutTimer.Start(); };
        }

        private static void RuleFrameDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PcbRuleFrameHost self)
            {
                var newData = e.NewValue as BaseRuleData;
                self.RuleFrameDataChanged(newData);
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            updateExternalLayoutTimer?.Stop();
        }

        private void RuleFrameDataChanged(BaseRuleData ruleFrameData)
        {
            // The handler is removed before a new rule is bound; otherwise each rule change would
            // add one more subscription and the copy-back would run several times per tick.
            if (ruleDataNative != null)
            {
                updateExternalLayoutTimer.Tick -= OnExternalLayoutUpdate;
                ruleDataNative = null;
                updateExternalLayoutTimer.Stop();
            }

            // With a null ModelBridge the old rule is still released, but no form is set and the
            // timer stays stopped.
            if (ruleFrameData != null && ModelBridge != null)
            {
                // 200 ms gives about five copy-backs per second while the control is loaded.
                updateExternalLayoutTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);                   
                updateExternalLayoutTimer.Tick += OnExternalLayoutUpdate;

                ruleDataNative = ModelBridge.GetNativeModel(ruleFrameData);
                // The explicit cast requires the bridge's native model to be an IPCB_Rule; any
                // other type throws InvalidCastException.
                RT_ClientServerInterface.IExternalForm ext = ExternalRuleHost.GetRuleExternalForm((RT_PCB.IPCB_Rule)ruleDataNative);
                this.PcbFrame.SetExternalForm(ext);
                updateExternalLayoutTimer.Start();
            }
        }

        private void OnExternalLayoutUpdate(object sender, EventArgs e)
        {
            // All three values are checked again because any of them may have been cleared since
            // the timer started.
            if (RuleFrameData != null && ruleDataNative != null && ModelBridge != null)
            {
                // The form's changes are applied to the native rule first. The domain model is
                // refreshed from the native rule after that.
                var ext = PcbFrame?.GetExternalForm() as RT_PCB.IPCB_ExternalRuleForm;
                // If the current form is not an IPCB_ExternalRuleForm, ext is null and only the
                // domain refresh below runs.
                ext?.ApplyRuleChanges();     

                ModelBridge.UpdateDomainModel(RuleFrameData, ruleDataNative);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Until the template is applied, PcbFrameHandle keeps its default of IntPtr.Zero.
            this.PcbFrameHandle = PcbFrame.Handle;
        }

        /// <summary>
        /// The PCB server module is looked up again on every access rather than cached.
        /// </summary>
        private RT_ClientServerInterface.IServerModule PcbServerModule { get { return DXP.GlobalVars.Client.GetServerModuleByName("PCB"); } }

        private RT_PCB.IPCB_ExternalRuleHost ExternalRuleHost => PcbServerModule as RT_PCB.IPCB_ExternalRuleHost;
    }
}
