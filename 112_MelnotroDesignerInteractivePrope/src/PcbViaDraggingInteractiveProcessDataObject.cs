/*
 * Exposes the routing options of a via-dragging process as bindable properties for an interactive
 * properties panel. Initialize must run before any property is used, because it fetches the
 * routing options page from the parent process into a field that every getter and setter reads;
 * Dispose clears that field. Getters read straight from the options page. Each setter passes the
 * value through CallDomainSetter to the matching SetState call and then raises a change
 * notification with the property's name. RouteMode and Sliding share one underlying conflict-mode
 * setting.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{

	public class PcbViaDraggingInteractiveProcessDataObject : BasePcbInteractiveProcessDataObject,
	                                                                                IRoutingOptionsDataObject,
	                                                                                IRoutingPadEntryStabilityDataObject,
	                                                                                IRoutingMiterAndArcSizeDataObject,
                                                                                    IRoutingHuggingStyleDataObject
	{
		/// <summary>
		/// Options page shared by all accessors below; it is null before Initialize and after
		/// Dispose, so properties must only be used between those two calls.
		/// </summary>
		private RT_PCB.IPCB_RoutingOptionsPage options;


        public override void Initialize()
		{
			base.Initialize();
			// Read after the base initialization, through the narrowed ParentObject, which is null
			// when the parent is not a via-dragging process.
			options = ParentObject.GetRoutingOptions();
        }

        public bool KeepCoupled
		{
			get
			{
				return options.GetState_DifferentialPairModeForVias();
			}
			set
			{
				// Maps to the differential-pair mode for vias; the change notification is raised
				// after CallDomainSetter returns, in the same order as every other setter here.
				CallDomainSetter(
					val =>  options.SetState_DifferentialPairModeForVias(val), value);
				OnPropertyChanged(nameof(KeepCoupled));
			}
		}

        /// <summary>
        /// Null when Board is not an IPCB_Board2, because of the as cast.
        /// </summary>
        public PCBInterfaces.IPCB_Board2 CurrentBoard => Board as PCBInterfaces.IPCB_Board2;

        protected override void Dispose(bool disposing)
        {
            // Drops the options reference before the base class disposes, so no accessor can reach
            // the page afterwards.
            options = null;
			base.Dispose(disposing);
		}

        public IEnumerable<RT_PCB.TAdvancedRouteMode> GetEnabledRoutingModes()
        {
            // The route modes offered for RouteMode are computed by the helper from the same
            // options page the getters read.
            return RoutingHelper.GetEnabledRoutingConflictResolutions(options);
        }

        /// <summary>
        /// Alias of Sliding: setting either one changes the conflict mode, and the change
        /// notification always names Sliding, not RouteMode.
        /// </summary>
        public RT_PCB.TAdvancedRouteMode RouteMode
        {
            get => Sliding;
            set => Sliding = value;
        }

        /// <summary>
        /// Fixed at true and never changed, since the property has no setter.
        /// </summary>
        public bool IsDiffPair { get; } = true;


		/// <summary>
		/// Leaves the parent unset; the other constructor hands the process and helper to the base
		/// class.
		/// </summary>
		public PcbViaDraggingInteractiveProcessDataObject()
		{

        }

        public PcbViaDraggingInteractiveProcessDataObject(RT_PCB.IPCB_ViaDraggingProcess parentObject,
                                                          IDataObjectHelper DataObjectHelper)
			: base(parentObject, DataObjectHelper)
		{
		}

		/// <summary>
		/// Hides the base property with the narrower process type; the as cast yields null for any
		/// other parent type.
		/// </summary>
		protected RT_PCB.IPCB_ViaDraggingProcess ParentObject => base.ParentObject as RT_PCB.IPCB_ViaDraggingProcess;

		public override int ObjectId => 8;

        /// <summary>
        /// Each property from here on delegates to a private getter and setter pair further down,
        /// which use the shared options page.
        /// </summary>
        public RT_PCB.THuggingStyle HuggingStyle
        {
            get => GetHuggingStyle();
            set => SetHuggingStyle(value);
        }

        public RT_PCB.TVertexAction VertexAction
        {
            get => GetVertexAction();
            set => SetVertexAction(value);
        }

        public int PadEntryStability
        {
            get => GetPadEntryStability();
            set => SetPadEntryStability(value);
        }

        public double MiterSize
        {
            get => GetMiterSize();
            set => SetMiterSize(value);
        }

        public double MinimumArcSize
        {
            get => GetMinimumArcSize();
            set => SetMinimumArcSize(value);
        }

        public bool AllowViaPushing
        {
            get => GetAllowViaPushing();
            set => SetAllowViaPushing(value);
        }

        public RT_PCB.TGlossEffort GlossEffort
        {
            get => GetGlossEffort();
            set => SetGlossEffort(value);
        }

        public RT_PCB.TGlossEffort NeighborGlossEffort
        {
            get => GetNeighborGlossEffort();
            set => SetNeighborGlossEffort(value);
        }

        /// <summary>
        /// Backed by the conflict-mode setting of the options page, not by a setting named for
        /// sliding.
        /// </summary>
        public RT_PCB.TAdvancedRouteMode Sliding
        {
            get => GetSliding();
            set => SetSliding(value);
        }

        private RT_PCB.THuggingStyle GetHuggingStyle()
        {
            return options.GetState_HuggingStyle();
        }

        private void SetHuggingStyle(RT_PCB.THuggingStyle newValue)
        {
            // Same pattern for every setter: write through CallDomainSetter, then notify with the
            // public property's name so bound views refresh.
            CallDomainSetter(val => options.SetState_HuggingStyle(val), newValue);
            OnPropertyChanged(nameof(HuggingStyle));
        }

        private RT_PCB.TVertexAction GetVertexAction()
        {
            return options.GetState_VertexAction();
        }

        private void SetVertexAction(RT_PCB.TVertexAction newValue)
        {
            CallDomainSetter(val => options.SetState_VertexAction(val), newValue);
            OnPropertyChanged(nameof(VertexAction));
        }

        private int GetPadEntryStability()
        {
            return options.GetState_PadEntryStability();
        }

        private void SetPadEntryStability(int newValue)
        {
            // The integer is passed on unchanged; no range check is made here.
            CallDomainSetter(val => options.SetState_PadEntryStability(val), newValue);
            OnPropertyChanged(nameof(PadEntryStability));
        }

        private double GetMiterSize()
        {
            return options.GetState_MiterSize();
        }

        private void SetMiterSize(double newValue)
        {
            CallDomainSetter(val => options.SetState_MiterSize(val), newValue);
            OnPropertyChanged(nameof(MiterSize));
        }

        private double GetMinimumArcSize()
        {
            return options.GetState_MinimumArcSize();
        }

        private void SetMinimumArcSize(double newValue)
        {
            CallDomainSetter(val => options.SetState_MinimumArcSize(val), newValue);
            OnPropertyChanged(nameof(MinimumArcSize));
        }

        private bool GetAllowViaPushing()
        {
            return options.GetState_AllowViaPushing();
        }

        private void SetAllowViaPushing(bool newValue)
        {
            // Only the options page flag changes here; no via is moved by this call.
            CallDomainSetter(val => options.SetState_AllowViaPushing(val), newValue);
            OnPropertyChanged(nameof(AllowViaPushing));
        }

        private RT_PCB.TGlossEffort GetGlossEffort()
        {
            return options.GetState_GlossEffort();
        }

        private void SetGlossEffort(RT_PCB.TGlossEffort newValue)
        {
            CallDomainSetter(val => options.SetState_GlossEffort(val), newValue);
            OnPropertyChanged(nameof(GlossEffort));
        }

        private RT_PCB.TGlossEffort GetNeighborGlossEffort()
        {
            return options.GetState_NeighborGlossEffort();
        }

        private void SetNeighborGlossEffort(RT_PCB.TGlossEffort newValue)
        {
            CallDomainSetter(val => options.SetState_NeighborGlossEffort(val), newValue);
            OnPropertyChanged(nameof(NeighborGlossEffort));
        }

        private RT_PCB.TAdvancedRouteMode GetSliding()
        {
            return options.GetState_ConflictMode();
        }

        /// <summary>
        /// Also reached through the RouteMode setter, so one value written via RouteMode produces a
        /// single notification for Sliding.
        /// </summary>
        private void SetSliding(RT_PCB.TAdvancedRouteMode newValue)
        {
            CallDomainSetter(val => options.SetState_ConflictMode(val), newValue);
            OnPropertyChanged(nameof(Sliding));
        }
    }

}
