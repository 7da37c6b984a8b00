/*
 * Presents the settings and net details of a sliding routing process as properties with change
 * notification. Reads go straight to the parent process, or to the routing options page that
 * Initialize fetches into the options field. Writes go through the base class's domain helpers,
 * and each is followed by a change notification. Net, differential pair and rule values are worked
 * out again on every read. When there is no single net, pair or rule, "N/A", int.MaxValue,
 * long.MaxValue, 0 or false is returned instead. Initialize must run before the option-backed
 * properties return real values, and Dispose clears them again.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Edp.Classes.Utils;
using Basic;
using RT_PCB;
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using System.Linq;
using Melnotro.Controls.Wpf;
using PCBInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// Implements many narrow data-object interfaces over one process wrapper, so each interface's
    /// consumer sees only its slice of the same live process state.
    /// </summary>
    public class PcbSlidingInteractiveProcessDataObject : BasePcbInteractiveProcessDataObject, INetInformationDataObject, IRoutingRulesDataObject, IRoutingOptionsDataObject, IRoutingClearanceOptionsDataObject, IRoutingLengthGaugeDataObject, IRoutingPadEntryStabilityDataObject, IRoutingMiterAndArcSizeDataObject, IRoutingHuggingStyleDataObject
    {
        /// <summary>
        /// Shared by every rule label built in GetAvailableRules to turn raw rule lengths into text
        /// in the current MeasurementSystem.
        /// </summary>
        private readonly LengthValueConverter lengthConverter = new LengthValueConverter();

        /// <summary>
        /// Parameterless constructor: no parent process is attached, so ParentObject is null until
        /// the base supplies one.
        /// </summary>
        public PcbSlidingInteractiveProcessDataObject()
        {
        }

        /// <summary>
        /// Hands the process and helper to the base, which stores them; nothing is read here, and
        /// the options page is only fetched in Initialize.
        /// </summary>
        public PcbSlidingInteractiveProcessDataObject(IPCB_SlidingRoutingProcess parentObject, IDataObjectHelper DataObjectHelper) : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Narrows the base's stored parent with an as-cast, so it yields null rather than throwing
        /// when the parent is not a sliding routing process.
        /// </summary>
        protected IPCB_SlidingRoutingProcess ParentObject
        {
            get
            {
                return base.ParentObject as IPCB_SlidingRoutingProcess;
            }
        }

        /// <summary>
        /// Routing options page backing KeepCoupled, DragWithMiters, MergeParallel,
        /// DisableTraceCenteringWhenDragging and the enabled route modes; null before Initialize
        /// and after Dispose.
        /// </summary>
        IPCB_RoutingOptionsPage options;

        /// <summary>
        /// The base is initialized first, and only then is the options page taken from the parent
        /// process.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            options = ParentObject.GetRoutingOptions();
        }

        /// <summary>
        /// Without options the getter reads false.
        /// </summary>
        public bool DisableTraceCenteringWhenDragging
        {
            get => this.options?.GetState_DisableTraceCenteringWhenDragging() ?? false;
            // Unlike the other option setters, this one has no early return: when options is null
            // the null-conditional skips the domain call, but the change notification is still
            // raised.
            set
            {
                InvokeDomainMethod(() =>
                {
                    this.options?.SetState_DisableTraceCenteringWhenDragging(value);
                });
                OnPropertyChanged(nameof(DisableTraceCenteringWhenDragging));
            }
        }

        /// <summary>
        /// Returns a fixed identifier that overrides the base value.
        /// </summary>
        public override int ObjectId
        {
            get { return 7; }
        }

        public string NetClassName => GetNetClassName();

        /// <summary>
        /// The availability flags compare the computed name with the "N/A" placeholder using
        /// ordinal string equality.
        /// </summary>
        public bool IsNetClassAvailable => !string.Equals(NetClassName, "N/A");
        public string NetName => GetNetName();

        public bool IsNetNameAvailable => !string.Equals(NetName, "N/A");

        public string MaxCurrent => GetMaxCurrent();
        public double Delay => GetDelay();

        public string DiffPairName => GetDiffPairName();
        public string DiffPairClassName => GetDiffPairClassName();

        public bool IsDiffPairAvailable => !string.Equals(DiffPairName, "N/A");

        /// <summary>
        /// The net is read afresh from the process on each access and is null when the process has
        /// none.
        /// </summary>
        public IPCB_Net Net => ParentObject?.GetState_Net();

        /// <summary>
        /// Builds a one-entry dictionary keyed by the net member kind and asks the helper service
        /// for class names. The helper's list is returned only if it holds at least one name;
        /// otherwise, and when there is no net, a new empty list comes back.
        /// </summary>
        public List<string> NetClasses
        {
            get
            {
                var primitives = new Dictionary<TClassMemberKind, IPCB_Primitive>();
                if (Net != null)
                {
                    primitives.Add(TClassMemberKind.eClassMemberKind_Net, Net);
                    if (DataObjectHelper.PcbHelperService.GetClassNamesForPrimitives(Board, primitives, false).TryGetValue(TClassMemberKind.eClassMemberKind_Net, out var result) && result.Count > 0)
                    {
                        return result;
                    }
                }
                return new List<string>();
            }
        }

        /// <summary>
        /// Same lookup as NetClasses, but keyed by the differential pair member kind and using the
        /// pair from DiffPair, which is resolved anew on every read.
        /// </summary>
        public List<string> DiffPairClasses                                                                                                         
        {
            get
            {
                var primitives = new Dictionary<TClassMemberKind, IPCB_Primitive>();
                if(DiffPair != null)
                {
                    primitives.Add(TClassMemberKind.eClassMemberKind_DifferentialPair, DiffPair);
                    if (DataObjectHelper.PcbHelperService.GetClassNamesForPrimitives(Board, primitives, false).TryGetValue(TClassMemberKind.eClassMemberKind_DifferentialPair, out var result) && result.Count > 0)
                    {
                        return result;
                    }                    
                }
                return new List<string>();
            }
        }

        /// <summary>
        /// Null when the process has no net or the net is not in a differential pair. The final
        /// as-cast also gives null if the net does not expose the IPCB_Net2 interface.
        /// </summary>
        public IPCB_DifferentialPair DiffPair
        {
            get
            {
                var net = this.ParentObject.GetState_Net();
                if(net == null || !net.GetState_InDifferentialPair())
                {
                    return null;
                }
                return (net as IPCB_Net2)?.GetPCBDifferentialPair();
            }
        }

        /// <summary>
        /// Virtual so a derived type can change how the pair name is found; DiffPairName and
        /// IsDiffPairAvailable both go through it.
        /// </summary>
        protected virtual string GetDiffPairName() => this.DiffPair?.GetState_Name() ?? "N/A";


        private string GetMaxCurrent()
        {
            return "N/A";
        }

        /// <summary>
        /// The delay is reported only for a single net that exists; otherwise it is 0.
        /// </summary>
        private double GetDelay()
        {
            var net = this.ParentObject.GetState_Net();
            if (this.ParentObject.GetState_IsSingleNet() && net != null) { return this.ParentObject.GetState_NetDelay(); }
            return 0;
        }

        /// <summary>
        /// Returns "N/A" without calling the helper service when there is no differential pair.
        /// </summary>
        private string GetDiffPairClassName()
        {
            var diffPair = this.DiffPair;
            if (diffPair == null) return "N/A";
            return this.DataObjectHelper.PcbHelperService.GetClassNameForDiffPair(diffPair, this.Board);
        }

        /// <summary>
        /// The net is wrapped in a ComObjectReleaser that is disposed when the using block exits,
        /// after the name has been read. A null name also falls back to "N/A".
        /// </summary>
        private string GetNetName()
        {
            var net = this.ParentObject.GetState_Net();
            if (!this.ParentObject.GetState_IsSingleNet() || net == null) return "N/A";
            using (new ComObjectReleaser(net))
            {
                return net.GetState_Name() ?? "N/A";
            }
        }

        /// <summary>
        /// long.MaxValue marks the case where there is no single net, so callers must treat it as
        /// "no length" rather than as a measurement.
        /// </summary>
        public long NetLength
        {
            get
            {
                var net = ParentObject.GetState_Net();
                if (!ParentObject.GetState_IsSingleNet() || net == null)
                {
                    return long.MaxValue;
                }
                return ParentObject.GetState_NetLength();
            }
        }

        /// <summary>
        /// Only the single-net flag is checked here before the net is handed to the helper service.
        /// </summary>
        private string GetNetClassName() =>
            this.ParentObject.GetState_IsSingleNet() ? this.DataObjectHelper.PcbHelperService.GetClassNameForNet(this.ParentObject.GetState_Net(), this.Board) : "N/A";


        public List<PcbRoutingRulesWrapper> AvailableRules => GetAvailableRules();

        /// <summary>
        /// Builds up to three labelled entries in a fixed order: via, then width, then matched
        /// lengths. Each is added only if its rule exists, and each value in a label comes from a
        /// fresh rule lookup.
        /// </summary>
        private List<PcbRoutingRulesWrapper> GetAvailableRules()
        {
            var availableRules = new List<PcbRoutingRulesWrapper>();
            if (ViaRuleExists)
            {
                // When templates are used, the label is the template names joined by commas; with
                // templates T1 and T2 it reads "Via Constraint...T1,T2". Otherwise it reads "Via
                // Constraint...minDia/minHole-maxDia/maxHole" with each value converted.
                var editViaStyleRuleCommand = new SimpleCommand(EditRoutingViaStyleRule);
                availableRules.Add(ViaRuleUseTemplates
                    ? new PcbRoutingRulesWrapper($"Via Constraint..." + string.Join(",", ViaRuleTemplateNames), editViaStyleRuleCommand)
                    : new PcbRoutingRulesWrapper($"Via Constraint...{lengthConverter.Convert(ViaRuleMinDiameter, MeasurementSystem)}/{lengthConverter.Convert(ViaRuleMinHoleSize, MeasurementSystem)}-{lengthConverter.Convert(ViaRuleMaxDiameter, MeasurementSystem)}/{lengthConverter.Convert(ViaRuleMaxHoleSize, MeasurementSystem)}", editViaStyleRuleCommand));
            }
            if (WidthRuleExists)
            {
                // With converted min, preferred and max widths A, B and C, the label reads "Width
                // Constraint...A-B-C"; the widths are for the process's current layer.
                var maxMinWidthRuleCommand = new SimpleCommand(EditMaxMinWidthRule);
                availableRules.Add(new PcbRoutingRulesWrapper($"Width Constraint...{lengthConverter.Convert(MinWidth, MeasurementSystem)}-{lengthConverter.Convert(PreferredWidth, MeasurementSystem)}-{lengthConverter.Convert(MaxWidth, MeasurementSystem)}", maxMinWidthRuleCommand));
            }
            if (MatchedLengthRuleExists)
            {
                var matchedLengthRuleCommand = new SimpleCommand(EditMatchedLengthRule);
                availableRules.Add(new PcbRoutingRulesWrapper($"Matched Lengths...{lengthConverter.Convert(MatchedLengthsTolerance, MeasurementSystem)}", matchedLengthRuleCommand));
            }

            return availableRules;
        }

        /// <summary>
        /// Each Edit* method is the action behind a rule entry's SimpleCommand. It asks the process
        /// to open the matching rule editor through the base's InvokeDomainMethod.
        /// </summary>
        public void EditRoutingViaStyleRule()
        {
            InvokeDomainMethod(() => this.ParentObject.EditRoutingViaStyleRule());
        }

        public void EditMaxMinWidthRule()
        {
            InvokeDomainMethod(() => this.ParentObject.EditMaxMinWidthRule());
        }

        public void EditMatchedLengthRule()
        {
            InvokeDomainMethod(() => this.ParentObject.EditMatchedNetLengthsRule());
        }

        /// <summary>
        /// Returns the rule's tolerance, or int.MaxValue when there is no matched-lengths rule. The
        /// rule object is held in a ComObjectReleaser while it is read.
        /// </summary>
        public int MatchedLengthsTolerance
        {
            get
            {
                var constraint = this.ParentObject.GetState_MatchedNetLengthsRule();
                if (constraint != null)
                {
                    using (new ComObjectReleaser(constraint))
                    {
                        return constraint.GetState_Tolerance();
                    }
                }
                return int.MaxValue;
            }
        }

        /// <summary>
        /// These Exists flags only test the fetched rule for null, without wrapping it in a
        /// releaser.
        /// </summary>
        public bool MatchedLengthRuleExists
        {
            get { return this.ParentObject.GetState_MatchedNetLengthsRule() != null; }
        }

        public bool WidthRuleExists
        {
            get { return this.ParentObject.GetState_WidthRule() != null; }
        }

        /// <summary>
        /// MinWidth, MaxWidth and PreferredWidth all go through GetWidthFromRule, so each read
        /// fetches the width rule again.
        /// </summary>
        public int MinWidth
        {
            get
            {
                return GetWidthFromRule(RuleWidthKind.MinWidth);
            }
        }

        public int MaxWidth
        {
            get
            {
                return GetWidthFromRule(RuleWidthKind.MaxWidth);
            }
        }

        public int PreferredWidth
        {
            get
            {
                return GetWidthFromRule(RuleWidthKind.PreferedWidth);
            }
        }

        public bool ViaRuleExists
        {
            get { return this.ParentObject.GetState_RoutingViaStyleRule() != null; }
        }

        public IEnumerable<string> ViaRuleTemplateNames => GetViaRuleTemplateNames();

        /// <summary>
        /// Returns an empty list when there is no via style rule. Each template is held in its own
        /// releaser while its name is read.
        /// </summary>
        private IEnumerable<string> GetViaRuleTemplateNames()
        {
            var templateNames = new List<string>();
            var routingViaStyleRule = this.ParentObject.GetState_RoutingViaStyleRule();
            if (routingViaStyleRule != null)
            {
                using (new ComObjectReleaser(routingViaStyleRule))
                {
                    // The count is reduced by one because the loop bound is inclusive: with 3
                    // templates count is 2 and i runs 0, 1, 2. With 0 templates count is -1 and
                    // the loop does not run.
                    var count = routingViaStyleRule.GetViaTemplateCount() - 1;
                    for (int i = 0; i <= count; i++)
                    {
                        var template = routingViaStyleRule.GetViaTemplate(i);
                        using (new ComObjectReleaser(template))
                        {
                            templateNames.Add(template.GetState_TemplateName());
                        }
                    }
                }
            }
            return templateNames;
        }

        public int ViaRuleMinDiameter => GetViaRuleMinDiameter();

        /// <summary>
        /// The four via size getters share one pattern: fetch the via style rule, read one value
        /// inside a releaser, and return int.MaxValue when the rule is absent.
        /// </summary>
        private int GetViaRuleMinDiameter()
        {
            var routingViaStyleRule = this.ParentObject.GetState_RoutingViaStyleRule();
            if (routingViaStyleRule != null)
            {
                using (new ComObjectReleaser(routingViaStyleRule))
                {
                    return routingViaStyleRule.GetState_MinWidth();
                }
            }
            return int.MaxValue;
        }

        public int ViaRuleMinHoleSize => GetViaRuleMinHoleSize();

        private int GetViaRuleMinHoleSize()
        {
            var routingViaStyleRule = this.ParentObject.GetState_RoutingViaStyleRule();
            if (routingViaStyleRule != null)
            {
                using (new ComObjectReleaser(routingViaStyleRule))
                {
                    return routingViaStyleRule.GetState_MinHoleWidth();
                }
            }
            return int.MaxValue;
        }

        public int ViaRuleMaxHoleSize => GetViaRuleMaxHoleSize();

        private int GetViaRuleMaxHoleSize()
        {
            var routingViaStyleRule = this.ParentObject.GetState_RoutingViaStyleRule();
            if (routingViaStyleRule != null)
            {
                using (new ComObjectReleaser(routingViaStyleRule))
                {
                    return routingViaStyleRule.GetState_MaxHoleWidth();
                }
            }
            return int.MaxValue;
        }

        public int ViaRuleMaxDiameter => GetViaRuleMaxDiameter();

        private int GetViaRuleMaxDiameter()
        {
            var routingViaStyleRule = this.ParentObject.GetState_RoutingViaStyleRule();
            if (routingViaStyleRule != null)
            {
                using (new ComObjectReleaser(routingViaStyleRule))
                {
                    return routingViaStyleRule.GetState_MaxWidth();
                }
            }
            return int.MaxValue;
        }

        /// <summary>
        /// Reads the requested width from the width rule for the process's current layer. Returns
        /// int.MaxValue if there is no rule, or if kind matches none of the three cases.
        /// </summary>
        private int GetWidthFromRule(RuleWidthKind kind)
        {
            var maxMinWidthRule = this.ParentObject.GetState_WidthRule();
            if (maxMinWidthRule != null)
            {
                using (new ComObjectReleaser(maxMinWidthRule))
                {
                    switch (kind)
                    {
                        case RuleWidthKind.MinWidth:
                            return maxMinWidthRule.GetState_MinWidth(this.Layer);

                        case RuleWidthKind.MaxWidth:
                            return maxMinWidthRule.GetState_MaxWidth(this.Layer);

                        case RuleWidthKind.PreferedWidth:
                            return maxMinWidthRule.GetState_FavoredWidth(this.Layer);
                    }
                }
            }
            return int.MaxValue;
        }

        public bool ViaRuleUseTemplates => GetViaRuleUseTemplates();

        /// <summary>
        /// Returns false when there is no via style rule, which makes GetAvailableRules choose the
        /// size-range label form.
        /// </summary>
        private bool GetViaRuleUseTemplates()
        {
            var routingViaStyleRule = this.ParentObject.GetState_RoutingViaStyleRule();
            if (routingViaStyleRule != null)
            {
                using (new ComObjectReleaser(routingViaStyleRule))
                {
                    return routingViaStyleRule.GetState_UseViaTemplates();
                }
            }
            return false;
        }

        /// <summary>
        /// The layer is read from the process on each access, so the width values follow the layer
        /// the process is currently on.
        /// </summary>
        private TV7_Layer Layer => this.ParentObject.GetState_Layer();

        /// <summary>
        /// Returns false when the parent is null, when the process is not on a single net, or when
        /// it has no net. Otherwise it asks the net, holding it in a releaser while it does.
        /// </summary>
        public bool IsDiffPair
        {
            get
            {
                if (this.ParentObject?.GetState_IsSingleNet() ?? false)
                {
                    var net = this.ParentObject.GetState_Net();
                    if (net == null)
                    {
                        return false;
                    }
                    using (new ComObjectReleaser(net))
                    {
                        return net.GetState_InDifferentialPair();
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Reads false when options is null. The setter then returns early without raising a
        /// notification, so a write before Initialize is silently dropped.
        /// </summary>
        public bool KeepCoupled
        {
            get { return this.options?.GetState_DifferentialPairMode() ?? false; }
            set
            {
                if (this.options == null)
                {
                    return;
                }
                CallDomainSetter(
                    val => { this.options.SetState_DifferentialPairMode(val); },
                    value);
                OnPropertyChanged("KeepCoupled");
            }
        }



        /// <summary>
        /// Same guard as KeepCoupled: with no options the write is ignored and no notification is
        /// raised.
        /// </summary>
        public bool DragWithMiters
        {
            get => this.options?.GetState_DragWithMiters() ?? false;
            set
            {
                if (this.options == null)
                {
                    return;
                }
                CallDomainSetter(
                    val => { this.options.SetState_DragWithMiters(val); },
                    value);
                OnPropertyChanged("DragWithMiters");
            }
        }

        /// <summary>
        /// Same guard again: a null options page means the change is neither applied nor announced.
        /// </summary>
        public bool MergeParallel
        {
            get => this.options?.GetState_DragMergeParallel() ?? false;
            set
            {
                if (this.options == null)
                {
                    return;
                }

                CallDomainSetter(
                    val => { this.options.SetState_DragMergeParallel(val); },
                    value);
                OnPropertyChanged("MergeParallel");
            }
        }
        
        /// <summary>
        /// Null when the base Board does not implement IPCB_Board2.
        /// </summary>
        public IPCB_Board2 CurrentBoard => this.Board as IPCB_Board2;

        /// <summary>
        /// The options reference is dropped before the base is disposed, so the option getters fall
        /// back to false afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            options = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Chooses which of the width rule's three values GetWidthFromRule returns.
        /// </summary>
        private enum RuleWidthKind
        {
            MinWidth,
            MaxWidth,
            PreferedWidth
        }

        /// <summary>
        /// Passes the options field straight to the routing helper, which also receives it while it
        /// is still null before Initialize.
        /// </summary>
        public IEnumerable<TAdvancedRouteMode> GetEnabledRoutingModes()
        {
            return RoutingHelper.GetEnabledRoutingConflictResolutions(options);
        }

        /// <summary>
        /// RouteMode is an alias for Sliding. Setting it raises a notification named "Sliding", not
        /// "RouteMode".
        /// </summary>
        public TAdvancedRouteMode RouteMode { get => Sliding; set => Sliding = value; }

        /// <summary>
        /// DisplayClearanceBounds is an alias for DisplayClearanceBoundaries, so setting it raises
        /// a notification under the longer name only.
        /// </summary>
        public bool DisplayClearanceBounds { get => DisplayClearanceBoundaries; set => DisplayClearanceBoundaries = value; }

        public bool ShowLengthGauge
        {
            get => GetShowLengthGauge();
            set => SetShowLengthGauge(value);
        }

        public bool ReduceClearanceDisplayArea
        {
            get => GetReduceClearanceDisplayArea();
            set => SetReduceClearanceDisplayArea(value);
        }

        public bool DisplayClearanceBoundaries
        {
            get => GetDisplayClearanceBoundaries();
            set => SetDisplayClearanceBoundaries(value);
        }

        public bool AllowViaPushing
        {
            get => GetAllowViaPushing();
            set => SetAllowViaPushing(value);
        }

        public TGlossEffort GlossEffort
        {
            get => GetGlossEffort();
            set => SetGlossEffort(value);
        }

        public TGlossEffort NeighborGlossEffort
        {
            get => GetNeighborGlossEffort();
            set => SetNeighborGlossEffort(value);
        }

        public THuggingStyle HuggingStyle {
            get => GetHuggingStyle();
            set => SetHuggingStyle(value);
        }

        public TAdvancedRouteMode Sliding
        {
            get => GetSliding();
            set => SetSliding(value);
        }

        public TVertexAction VertexAction
        {
            get => GetVertexAction();
            set => SetVertexAction(value);
        }

        public int PadEntryStability {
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

        /// <summary>
        /// The getters below read the process directly and do not check ParentObject for null.
        /// </summary>
        private bool GetShowLengthGauge()
        {
            return this.ParentObject.GetState_ShowLengthGauge();
        }

        /// <summary>
        /// Every setter below follows one order: apply the value through the base's
        /// CallDomainSetter, then raise a notification. Each notification name is a string literal
        /// that must stay equal to its public property name.
        /// </summary>
        private void SetShowLengthGauge(System.Boolean newValue)
        {
            this.CallDomainSetter(
                val => { this.ParentObject.SetState_ShowLengthGauge(val); },
                newValue);
            OnPropertyChanged("ShowLengthGauge");
        }

        private bool GetReduceClearanceDisplayArea()
        {
            return this.ParentObject.GetState_ReduceClearanceDisplayArea();
        }

        private void SetReduceClearanceDisplayArea(System.Boolean newValue)
        {
            this.CallDomainSetter(
                val => { this.ParentObject.SetState_ReduceClearanceDisplayArea(val); },
                newValue);
            OnPropertyChanged("ReduceClearanceDisplayArea");
        }

        private bool GetDisplayClearanceBoundaries()
        {
            return this.ParentObject.GetState_DisplayClearanceBoundaries();
        }

        private void SetDisplayClearanceBoundaries(System.Boolean newValue)
        {
            this.CallDomainSetter(
                val => { this.ParentObject.SetState_DisplayClearanceBoundaries(val); },
                newValue);
            OnPropertyChanged("DisplayClearanceBoundaries");
        }

        private bool GetAllowViaPushing()
        {
            // The process accessor is named GetState_AllowViaPusing; AllowViaPushing reads and
            // writes through that pair.
            return this.ParentObject.GetState_AllowViaPusing();
        }

        private void SetAllowViaPushing(System.Boolean newValue)
        {
            this.CallDomainSetter(
                val => { this.ParentObject.SetState_AllowViaPusing(val); },
                newValue);
            OnPropertyChanged("AllowViaPushing");
        }

        private TGlossEffort GetGlossEffort()
        {
            return this.ParentObject.GetState_GlossEffort();
        }

        private void SetGlossEffort(RT_PCB.TGlossEffort newValue)
        {
            this.CallDomainSetter(
                val => { this.ParentObject.SetState_GlossEffort(val); },
                newValue);
            OnPropertyChanged("GlossEffort");
        }

        private TGlossEffort GetNeighborGlossEffort()
        {
            return this.ParentObject.GetState_NeighborGlossEffort();
        }

        private void SetNeighborGlossEffort(RT_PCB.TGlossEffort newValue)
        {
            this.CallDomainSetter(
                val => { this.ParentObject.SetState_NeighborGlossEffort(val); },
                newValue);
            OnPropertyChanged("NeighborGlossEffort");
        }

        private THuggingStyle GetHuggingStyle()
        {
            return this.ParentObject.GetState_HuggingStyle();
        }

        private void SetHuggingStyle(RT_PCB.THuggingStyle newValue)
        {
            this.CallDomainSetter(
                val => { this.ParentObject.SetState_HuggingStyle(val); },
                newValue);
            OnPropertyChanged("HuggingStyle");
        }

        private TAdvancedRouteMode GetSliding()
        {
            return this.ParentObject.GetState_Sliding();
        }

        /// <summary>
        /// RouteMode also reaches this setter, so its writes are announced under "Sliding".
        /// </summary>
        private void SetSliding(RT_PCB.TAdvancedRouteMode newValue)
        {
            this.CallDomainSetter(
                val => { this.ParentObject.SetState_Sliding(val); },
                newValue);
            OnPropertyChanged("Sliding");
        }

        private TVertexAction GetVertexAction()
        {
            return this.ParentObject.GetState_VertexAction();
        }

        private void SetVertexAction(RT_PCB.TVertexAction newValue)
        {
            this.CallDomainSetter(
                val => { this.ParentObject.SetState_VertexAction(val); },
                newValue);
            OnPropertyChanged("VertexAction");
        }

        private int GetPadEntryStability()
        {
            return this.ParentObject.GetState_PadEntryStability();
        }

        /// <summary>
        /// The value is passed to the process unchanged, with no range check.
        /// </summary>
        private void SetPadEntryStability(int newValue)
        {
            this.CallDomainSetter(
                val => { this.ParentObject.SetState_PadEntryStability(val); },
                newValue);
            OnPropertyChanged("PadEntryStability");
        }

        private double GetMiterSize()
        {
            return this.ParentObject.GetState_MiterSize();
        }

        /// <summary>
        /// MiterSize and MinimumArcSize are passed through as doubles with no unit conversion,
        /// unlike the rule labels, which go through lengthConverter.
        /// </summary>
        private void SetMiterSize(System.Double newValue)
        {
            this.CallDomainSetter(
                val => { this.ParentObject.SetState_MiterSize(val); },
                newValue);
            OnPropertyChanged("MiterSize");
        }

        private double GetMinimumArcSize()
        {
            return this.ParentObject.GetState_MinimumArcSize();
        }

        private void SetMinimumArcSize(System.Double newValue)
        {
            this.CallDomainSetter(
                val => { this.ParentObject.SetState_MinimumArcSize(val); },
                newValue);
            OnPropertyChanged("MinimumArcSize");
        }

        /// <summary>
        /// Does nothing: this class keeps no cached class lists, because NetClasses and
        /// DiffPairClasses are worked out on every read.
        /// </summary>
        public void InvalidateLoadedClasses()
        {
        }
    }
}
