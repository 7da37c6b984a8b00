/*
 * Adapts an interactive PCB routing process, held as ParentObject and cast to
 * IPCB_CustomInteractiveRoutingProcess, into a bindable data object for the interactive properties
 * panel. Getters read the process state afresh on every access. Setters push values through
 * InvokeDomainMethod or CallDomainSetter and then raise OnPropertyChanged with the property name.
 * Rule-derived limits (track widths, via diameters, hole sizes) are looked up from the current
 * design rules on each read, each rule object is released with ComObjectReleaser, and int.MaxValue
 * is returned when no rule applies. Initialize must run before the routing-option properties can
 * read or write anything, because it caches the options page they share, and Dispose drops it
 * again. Some setters cascade: restricting to 90/45 remaps the corner style, and switching
 * clearance bounds off also clears ReduceClearanceDisplayArea.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.Utils;
using Basic;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public abstract class BasePcbRoutingInteractiveProcessDataObject : BasePcbInteractiveProcessDataObject,
        ILayerLocatedDataObject, ITemplateDataObject, IRoutingOptionsDataObject
    {
        /// <summary>
        /// Routing options page shared by the IRoutingOptionsDataObject properties. It is null
        /// before Initialize and after Dispose; in that state those getters fall back to false or
        /// 0, and their setters reach no options page while still raising change notification.
        /// </summary>
        private RT_PCB.IPCB_RoutingOptionsPage options;

        /// <summary>
        /// The base initialization runs first, then the options page is fetched once from the
        /// parent process and kept for the lifetime of this object rather than fetched per property
        /// access.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            options = ParentObject.GetRoutingOptions();
        }


        #region Interface implementations

        #region ILayerLocatedDataObject

        #endregion ILayerLocatedDataObject

        #region IRoutingOptionsDataObject

        /// <summary>
        /// This property and the three below share one pattern. Reads go straight to the cached
        /// options page. Writes run inside InvokeDomainMethod and then notify, so a bound view
        /// re-reads the value even when options was null and nothing was stored.
        /// </summary>
        public bool RemoveLoopsWithVias
        {
            get
            {
                return options?.GetState_AutoRemoveViaLoops() ?? false;
            }
            set
            {
                InvokeDomainMethod(() => options?.SetState_AutoRemoveViaLoops(value));
                OnPropertyChanged(nameof(RemoveLoopsWithVias));
            }
        }

        public bool PreferredClearanceApply
        {
            get
            {
                return options?.GetState_PreferredClearanceApply() ?? false;
            }
            set
            {
                InvokeDomainMethod(() => options?.SetState_PreferredClearanceApply(value));
                OnPropertyChanged(nameof(PreferredClearanceApply));
            }
        }

        public bool PreferredClearanceAdjustVias
        {
            get
            {
                return options?.GetState_PreferredClearanceAdjustVias() ?? false;
            }
            set
            {
                InvokeDomainMethod(() => options?.SetState_PreferredClearanceAdjustVias(value));
                OnPropertyChanged(nameof(PreferredClearanceAdjustVias));
            }
        }

        /// <summary>
        /// Returns 0 rather than false when no options page is cached, so a missing page and a
        /// genuine ratio of zero look the same to callers.
        /// </summary>
        public double PreferredClearanceRatio
        {
            get
            {
                return options?.GetState_PreferredClearanceRatio() ?? 0;
            }
            set
            {
                InvokeDomainMethod(() => options?.SetState_PreferredClearanceRatio(value));
                OnPropertyChanged(nameof(PreferredClearanceRatio));
            }
        }

        #endregion IRoutingOptionsDataObject

        /// <summary>
        /// The setter goes through SetHoleSize, which may write nothing at all when no net is under
        /// the cursor. OnPropertyChanged still fires afterwards, so the view re-reads and shows the
        /// unchanged value.
        /// </summary>
        public int HoleSize
        {
            get
            {
                return ParentObject.GetState_HoleSize();
            }
            set
            {
                InvokeDomainMethod(() => SetHoleSize(value));
                OnPropertyChanged(nameof(HoleSize));
            }
        }

        /// <summary>
        /// Same flow as HoleSize: SetViaDiameter may be a no-op without a net, and may also switch
        /// the via size mode to user-defined as a side effect.
        /// </summary>
        public int ViaDiameter
        {
            get
            {
                return ParentObject.GetState_ViaDiameter();
            }
            set
            {
                InvokeDomainMethod(() => SetViaDiameter(value));
                OnPropertyChanged(nameof(ViaDiameter));
            }
        }

        /// <summary>
        /// Writing a width also switches the parent's routing width mode to user-defined in
        /// SetWidth. Only Width is notified here, so views bound to RoutingWidthMode are not told
        /// about that change.
        /// </summary>
        public int Width
        {
            get
            {
                return ParentObject.GetState_Width();
            }
            set
            {
                InvokeDomainMethod(() => SetWidth(value));
                OnPropertyChanged(nameof(Width));
            }
        }

        /// <summary>
        /// This property and the next two return int.MaxValue when neither a differential pair rule
        /// nor a max/min width rule is available for the parent process.
        /// </summary>
        public int RuleMinWidth
        {
            get
            {
                return GetWidthFromRule(RuleWidthKind.MinWidth);
            }
        }

        public int RuleMaxWidth
        {
            get
            {
                return GetWidthFromRule(RuleWidthKind.MaxWidth);
            }
        }

        public int RulePreferredWidth
        {
            get
            {
                return GetWidthFromRule(RuleWidthKind.PreferredWidth);
            }
        }

        /// <summary>
        /// Selects which of the three per-substack getters GetWidthFromRule calls. The preferred
        /// width maps to differently named methods on the two rule types (PreferedWidth on the diff
        /// pair rule, FavoredWidth on the max/min rule).
        /// </summary>
        protected enum RuleWidthKind
        {
            /// <summary>
            /// Returns value for getMinWidthAtSubStack
            /// </summary>
            MinWidth,
            /// <summary>
            /// Returns value for getMaxWidthAtSubStack
            /// </summary>
            MaxWidth,
            /// <summary>
            /// Returns value for getPrefferedWidthAtSubStack
            /// </summary>
            PreferredWidth
        }

        // You shold never use this properties History note: PCB-45934
        public int MinWidth { get { return RuleMinWidth; } }
        /// <summary>
        /// MinWidth, MaxWidth and PreferredWidth forward unchanged to the Rule* properties, so they
        /// give the same per-substack values and the same int.MaxValue when no rule applies.
        /// </summary>
        public int MaxWidth { get { return RuleMaxWidth; } }
        public int PreferredWidth { get { return RulePreferredWidth; } }

        /// <summary>
        /// Reads through GetTrackWidthMode on the parent; writes go through CallDomainSetter and
        /// raise a RoutingWidthMode notification.
        /// </summary>
        public RT_PCB.TRoutingWidthMode RoutingWidthMode
        {
            get => GetRoutingWidthMode();
            set => SetRoutingWidthMode(value);
        }

        /// <summary>
        /// Get width from rule constraints with respecting substack and route-layer.
        /// Returns INT_MAX if no constraint rule applies.
        /// Tries getting width from diff pair rule first, otherwise gets from MaxMinWidthConstraint.
        /// </summary>
        /// <param name="kind">
        /// What property of the rule to return.
        /// </param>
        protected int GetWidthFromRule(RuleWidthKind kind)
        {
            // The diff pair rule is asked first, and if one exists its value is returned even when
            // a max/min width rule also applies. Only the regular and diff pair routing processes
            // can supply one (see GetCurrentDiffPairRule).
            var diffPairRule = GetCurrentDiffPairRule();
            if (diffPairRule != null)
            {
                // The using block releases the rule object on leave, which includes the return
                // statements inside the switch.
                using (new ComObjectReleaser(diffPairRule))
                {
                    switch (kind)
                    {
                        case RuleWidthKind.MinWidth:
                            // Every rule query passes Layer, which is the parent's next layer,
                            // together with the substack found under the current routing point.
                            // The width is therefore the one that applies at that location.
                            return diffPairRule.GetState_MinWidthAtSubStack(Layer, GetCurrentSubstackId());
                        case RuleWidthKind.MaxWidth:
                            return diffPairRule.GetState_MaxWidthAtSubStack(Layer, GetCurrentSubstackId());
                        case RuleWidthKind.PreferredWidth:
                            return diffPairRule.GetState_PreferedWidthAtSubStack(Layer, GetCurrentSubstackId());
                    }
                }
            }

            // Fallback when no diff pair rule applies, for example on a multi-routing process. A
            // kind value outside the three enum members also falls through the first switch and
            // reaches this rule.
            var maxMinRule = GetCurrentMaxMinWidthRule();
            if (maxMinRule != null)
            {
                using (new ComObjectReleaser(maxMinRule))
                {
                    switch (kind)
                    {
                        case RuleWidthKind.MinWidth:
                            return maxMinRule.GetState_MinWidthAtSubStack(Layer, GetCurrentSubstackId());
                        case RuleWidthKind.MaxWidth:
                            return maxMinRule.GetState_MaxWidthAtSubStack(Layer, GetCurrentSubstackId());
                        case RuleWidthKind.PreferredWidth:
                            return maxMinRule.GetState_FavoredWidthAtSubStack(Layer, GetCurrentSubstackId());
                    }
                }
            }

            // Neither rule applied, for example because the parent is none of the recognised
            // process types. int.MaxValue serves as the no-constraint value that the Rule* width
            // properties expose.
            return int.MaxValue;
        }

        /// <summary>
        /// Gets substack ID at the current mouse location.
        /// Returns ID of zero layer lack.
        /// </summary>
        protected string GetCurrentSubstackId()
        {
            // The routing point is the position the parent process is currently routing from. Its
            // x and y select the layer stack.
            var point = ParentObject.GetState_RoutingPoint();
            // If Board is not an IPCB_BoardEx2, the null-conditional skips the whole chain and
            // null is passed on as the substack ID to the rule queries.
            return (Board as RT_PCB.IPCB_BoardEx2)?.GetLayerStackAtPoint(point.x, point.y).Id();
        }

        /// <summary>
        /// Capsulates the logic to find normal preferred/max/min width constraint on either the regular or glossing routing process object.
        /// </summary>
        private RT_PCB.IPCB_MaxMinWidthConstraint GetCurrentMaxMinWidthRule()
        {
            // The regular routing process is tested first, so a parent implementing both
            // interfaces takes this branch. Any other process type gets null, and GetWidthFromRule
            // then falls back to int.MaxValue.
            if (ParentObject is RT_PCB.IPCB_InteractiveRoutingProcess routingProcess)
            {
                return routingProcess.GetState_WidthRule();
            }
            else if (ParentObject is RT_PCB.IPCB_InteractiveMultiRoutingProcess mpRoutingProcess)
            {
                return mpRoutingProcess.GetState_WidthRule();
            }

            return null;
        }

        /// <summary>
        /// Capsulates the logic to find normal diff pair width constraint on either the regular or diff pair routing process object.
        /// </summary>
        private RT_PCB.IPCB_DifferentialPairsRoutingRule GetCurrentDiffPairRule()
        {
            // The regular routing process is tested before the diff pair process. A multi-routing
            // process yields null here, which sends GetWidthFromRule on to the max/min rule.
            if (ParentObject is RT_PCB.IPCB_InteractiveRoutingProcess routingProcess)
            {
                return routingProcess.GetState_DiffPairRule();
            }
            else if (ParentObject is RT_PCB.IPCB_InteractiveDiffPairRoutingProcess diffPairRoutingProcess)
            {
                return diffPairRoutingProcess.GetState_DiffPairRule();
            }

            return null;
        }

        /// <summary>
        /// Each read builds a new wrapper from the parent's current template, or returns null when
        /// there is none. Writes go through SetViaTemplate, which notifies.
        /// </summary>
        public PcbPadViaTemplateInterfaceWrapper ViaTemplate
        {
            get
            {
                return GetViaTemplate();
            }
            set
            {
                SetViaTemplate(value);
            }
        }

        #region IViaTemplateDataObject

        /// <summary>
        /// Fetches the via style rule on every read. Like the other via rule values below, it
        /// returns int.MaxValue when the parent has no via style rule.
        /// </summary>
        public int ViaRuleDiameter => GetViaRuleDiameter();

        /// <summary>
        /// Gets preferred width from the via style rule
        /// </summary>
        private int GetViaRuleDiameter()
        {
            var viaRule = ParentObject.GetState_RoutingViaStyleRule();
            if (viaRule != null)
            {
                using (new ComObjectReleaser(viaRule))
                    return viaRule.GetState_PreferedWidth();
            }
            return int.MaxValue;
        }

        /// <summary>
        /// Fetches the rule again just to test it for null. Callers can use this to tell a missing
        /// rule apart from the int.MaxValue results of the other via rule properties.
        /// </summary>
        public bool ViaRuleExists => ParentObject.GetState_RoutingViaStyleRule() != null;

        public int ViaRuleHoleSize => GetViaRuleHoleSize();

        /// <summary>
        /// Gets preferred hole width from the via style rule
        /// </summary>
        private int GetViaRuleHoleSize()
        {
            var viaRule = ParentObject.GetState_RoutingViaStyleRule();
            if (viaRule != null)
            {
                using (new ComObjectReleaser(viaRule))
                    return viaRule.GetState_PreferedHoleWidth();
            }
            return int.MaxValue;
        }

        /// <summary>
        /// Returns false both when the rule says not to use templates and when there is no via
        /// style rule at all.
        /// </summary>
        public bool UseViaTemplates => GetUseViaTemplates();

        /// <summary>
        /// Gets whether the via style rule uses via templates
        /// </summary>
        private bool GetUseViaTemplates()
        {
            var viaRule = ParentObject.GetState_RoutingViaStyleRule();
            if (viaRule != null)
            {
                using (new ComObjectReleaser(viaRule))
                    return viaRule.GetState_UseViaTemplates();
            }
            return false;
        }

        #endregion

        #region ITemplateDataObject  

        private PcbPadViaTemplateInterfaceWrapper GetViaTemplate()
        {
            // A missing template on the parent is returned as null rather than as an empty
            // wrapper.
            var template = ParentObject.GetState_ViaTemplate();
            if (template == null) return null;

            // The wrapper is constructed while the template is still held. The releaser frees the
            // template object when the using statement exits after the return expression.
            using (new ComObjectReleaser(template))
                return new PcbPadViaTemplateInterfaceWrapper(template);
        }

        private void SetViaTemplate(PcbPadViaTemplateInterfaceWrapper newValue)
        {
            // newValue must not be null, because WrappedObject is read from it. The wrapped object
            // is cast with as, so a template that is not an IPCB_ViaTemplate is passed on as null
            // before being widened back to IPCB_PadViaTemplate.
            CallDomainSetter(
                val => ParentObject.SetState_ViaTemplate((RT_PCB.IPCB_PadViaTemplate)val),
                newValue.WrappedObject as RT_PCB.IPCB_ViaTemplate);
            OnPropertyChanged(nameof(ViaTemplate));
        }

        //Get via templates from the via rule if via rule exists
        public IEnumerable<PcbPadViaTemplateInterfaceWrapper> GetViaTemplates()
        {
            // Returns an empty list, never null, when the parent has no via style rule.
            var templates = new List<PcbPadViaTemplateInterfaceWrapper>();
            var viaRule = ParentObject.GetState_RoutingViaStyleRule();
            if (viaRule != null)
            {
                using (new ComObjectReleaser(viaRule))
                {
                    // The template count is re-queried on every pass. Each template is wrapped and
                    // then released at the end of its own using block, and the rule itself is
                    // released after the loop.
                    for (int i = 0; i < viaRule.GetViaTemplateCount(); i++)
                    {
                        var template = viaRule.GetViaTemplate(i);
                        using (new ComObjectReleaser(template))
                        {
                            templates.Add(new PcbPadViaTemplateInterfaceWrapper(template));
                        }
                    }
                }
            }

            return templates;
        }
    

        #endregion

        /// <summary>
        /// The layer list is rebuilt on every read, so it reflects the board's signal layers at the
        /// time of access.
        /// </summary>
        public IEnumerable<PcbLayerWrapper> Layers => GetLayers();

        private IEnumerable<PcbLayerWrapper> GetLayers()
        {
            var result = new List<PcbLayerWrapper>();
            // Every signal layer object returned by the helper service is released once its ID,
            // name, converted display colour and route-tool-path flag have been copied into a
            // PcbLayerWrapper.
            foreach (var layerObject in ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.GetSignalLayers(Board, false))
            using (new ComObjectReleaser(layerObject))
            {
                var layer = layerObject.V7_LayerID();
                result.Add(new PcbLayerWrapper(
                    layer,
                    layerObject.GetState_LayerName(),
                    layer.LayerColor().PcbColorToColor(),
                    layer.IsRouteToolPathLayer(Board)));
            }

            return result;
        }

        /// <summary>
        /// Opens the rule editor through the domain. No property notification is raised here, so
        /// views showing rule-derived values need to be refreshed by other means afterwards.
        /// </summary>
        public void EditRoutingViaStyleRule()
        {
            InvokeDomainMethod(() => ParentObject.EditRoutingViaStyleRule());
        }

        /// <summary>
        /// Performs the same lookup as UseViaTemplates and also reads false when no via style rule
        /// exists.
        /// </summary>
        public bool ViaRuleUseTemplates
        {
            get
            {
                return GetViaRuleUseTemplates();
            }
        }

        /// <summary>
        /// Gets whether the via style rule uses via templates
        /// </summary>
        private bool GetViaRuleUseTemplates()
        {
            var viaRule = ParentObject.GetState_RoutingViaStyleRule();
            if (viaRule != null)
            {
                using (new ComObjectReleaser(viaRule))
                    return viaRule.GetState_UseViaTemplates();
            }
            return false;
        }


        /// <summary>
        /// Gets minimum preferred hole size from the rule
        /// </summary>
        public int ViaRuleMinHoleSize => GetViaRuleMinHoleSize();

        /// <summary>
        /// Gets minimum preferred hole size from the rule
        /// </summary>
        private int GetViaRuleMinHoleSize()
        {
            var viaRule = ParentObject.GetState_RoutingViaStyleRule();
            if (viaRule != null)
            {
                using (new ComObjectReleaser(viaRule))
                    return viaRule.GetState_MinHoleWidth();
            }
            // With no via style rule, both the minimum and maximum hole sizes read int.MaxValue,
            // so ViaRuleExists is the way to tell that case from a real bound.
            return int.MaxValue;
        }

        /// <summary>
        /// Gets maximum preferred hole size from the rule
        /// </summary>
        public int ViaRuleMaxHoleSize => GetViaRuleMaxHoleSize();

        /// <summary>
        /// Gets maximum preferred hole size from the rule
        /// </summary>
        private int GetViaRuleMaxHoleSize()
        {
            var viaRule = ParentObject.GetState_RoutingViaStyleRule();
            if (viaRule != null)
            {
                using (new ComObjectReleaser(viaRule))
                    return viaRule.GetState_MaxHoleWidth();
            }
            // Same int.MaxValue fallback as the minimum hole size when no via style rule exists.
            return int.MaxValue;
        }


        /// <summary>
        /// Gets minimum preferred via diameter from the rule
        /// </summary>
        public int ViaRuleMinDiameter => GetViaRuleMinDiameter();

        /// <summary>
        /// Gets minimum preferred via diameter from the rule
        /// </summary>
        private int GetViaRuleMinDiameter()
        {
            var viaRule = ParentObject.GetState_RoutingViaStyleRule();
            if (viaRule != null)
            {
                using (new ComObjectReleaser(viaRule))
                    return viaRule.GetState_MinWidth();
            }
            // Same no-rule fallback: the minimum via diameter reads int.MaxValue just like the
            // maximum below.
            return int.MaxValue;
        }

        /// <summary>
        /// Gets maximum preferred via diameter from the rule
        /// </summary>
        public int ViaRuleMaxDiameter => GetViaRuleMaxDiameter();

        /// <summary>
        /// Gets maximum preferred via diameter from the rule
        /// </summary>
        private int GetViaRuleMaxDiameter()
        {
            var viaRule = ParentObject.GetState_RoutingViaStyleRule();
            if (viaRule != null)
            {
                using (new ComObjectReleaser(viaRule))
                    return viaRule.GetState_MaxWidth();
            }
            // Same int.MaxValue fallback as the other via rule bounds when no via style rule
            // exists.
            return int.MaxValue;
        }


        /// <summary>
        /// Gets available via template ids from the rule
        /// </summary>
        public IEnumerable<string> ViaRuleTemplateNames => GetViaRuleTemplateNames();

        /// <summary>
        /// Gets available via template ids from the rule
        /// </summary>
        private IEnumerable<string> GetViaRuleTemplateNames()
        {
            // Returns an empty list when there is no via style rule. Otherwise it holds one name
            // per template, in the rule's index order.
            var templates = new List<string>();
            var viaRule = ParentObject.GetState_RoutingViaStyleRule();
            if (viaRule != null)
            {
                using (new ComObjectReleaser(viaRule))
                {
                    for (int i = 0;
                        i < viaRule.GetViaTemplateCount();
                        i++)
                    {
                        var template = viaRule.GetViaTemplate(i);
                        using (new ComObjectReleaser(template))
                        {
                            templates.Add(template.GetState_TemplateName());
                        }
                    }
                }
            }

            return templates;
        }

        /// <summary>
        /// Helper enumeration of routing modes for UI so that it can enable disable modes individually
        /// </summary>
        public IEnumerable<RT_PCB.TAdvancedRouteMode> GetEnabledRoutingModes()
        {
            // The base set of conflict resolution modes comes from RoutingHelper, based on the
            // cached options page.
            var modes = RoutingHelper.GetEnabledRoutingConflictResolutions(options);

            // For the quick (legacy router) mode, the three Maintain conflict resolutions are
            // removed so the UI can offer only the remaining modes.
            if (IsQuickRouting)
            {
                modes.Remove(RT_PCB.TAdvancedRouteMode.Conflict_Maintain);
                modes.Remove(RT_PCB.TAdvancedRouteMode.Conflict_MaintainLength);
                modes.Remove(RT_PCB.TAdvancedRouteMode.Conflict_MaintainTopology);
            }

            return modes;


        }

        /// <summary>
        /// The setter writes the restriction first and corrects the corner style afterwards. The
        /// correction reads RestrictTo9045 back from the parent, so reversing the two steps would
        /// test the old value.
        /// </summary>
        public bool RestrictTo9045
        {
            get
            {
                return GetRestrictTo9045();
            }
            set
            {
                SetRestrictTo9045(value);
                CorrecrCornerStyle();
            }
        }

        /// <summary>
        /// Switching bounds display off also switches ReduceClearanceDisplayArea off through its
        /// own setter, which raises its own notification. Switching it on leaves
        /// ReduceClearanceDisplayArea as it was.
        /// </summary>
        public bool DisplayClearanceBounds
        {
            get
            {
                return GetDisplayClearanceBounds();
            }
            set
            {
                SetDisplayClearanceBounds(value);

                if (!value)
                {
                    ReduceClearanceDisplayArea = false;
                }
            }
        }

        /// <summary>
        /// Helper corrects >9045 if restriction is applied later
        /// </summary>
        private void CorrecrCornerStyle()
        {
            // PCB-27093
            if (RestrictTo9045
                && (PcbRoutingCornerStyle == PcbRoutingCornerStyle.CornerStyleAny || PcbRoutingCornerStyle == PcbRoutingCornerStyle.CornerStyleRouting45 || PcbRoutingCornerStyle == PcbRoutingCornerStyle.CornerStyleRouting90)
                )
            {
                // Any, Routing45 and Routing90 all collapse to plain 90 with rounding off, while
                // plain 45 and plain 90 are kept. For example, CornerStyle45 with CornerRounding
                // true reads as Routing45 and is rewritten as CornerStyle90 with CornerRounding
                // false.
                PcbRoutingCornerStyle = PcbRoutingCornerStyle.CornerStyle90;
            }
        }

        #region Handling remapping of TRoutingCornerStyle and rounding folowing Classic > 9.0 approach #293
        /// <summary>
        /// Combines the two domain values CornerStyle and CornerRounding into one UI choice. For
        /// style Any, rounding is ignored, and an unrecognised style also reads as CornerStyleAny.
        /// </summary>
        public PcbRoutingCornerStyle PcbRoutingCornerStyle
        {
            get
            {
                if (CornerStyle == RT_PCB.TRoutingCornerStyle.CornerStyleAny)
                {
                    return PcbRoutingCornerStyle.CornerStyleAny;
                }
                else if (CornerStyle == RT_PCB.TRoutingCornerStyle.CornerStyle45)
                {
                    return CornerRounding ? PcbRoutingCornerStyle.CornerStyleRouting45 : PcbRoutingCornerStyle.CornerStyle45;
                }
                else if (CornerStyle == RT_PCB.TRoutingCornerStyle.CornerStyle90)
                {
                    return CornerRounding ? PcbRoutingCornerStyle.CornerStyleRouting90 : PcbRoutingCornerStyle.CornerStyle90;
                }

                return PcbRoutingCornerStyle.CornerStyleAny;
            }

            set
            {
                // These defaults mean an unrecognised value is written as style Any without
                // rounding, the same as CornerStyleAny.
                RT_PCB.TRoutingCornerStyle cornerStyle = RT_PCB.TRoutingCornerStyle.CornerStyleAny;
                bool cornerRounding = false;

                switch (value)
                {
                    case PcbRoutingCornerStyle.CornerStyle90:
                        cornerStyle = RT_PCB.TRoutingCornerStyle.CornerStyle90;
                        break;
                    case PcbRoutingCornerStyle.CornerStyle45:
                        cornerStyle = RT_PCB.TRoutingCornerStyle.CornerStyle45;
                        break;
                    case PcbRoutingCornerStyle.CornerStyleRouting90:
                        cornerStyle = RT_PCB.TRoutingCornerStyle.CornerStyle90;
                        cornerRounding = true;
                        break;
                    case PcbRoutingCornerStyle.CornerStyleRouting45:
                        cornerStyle = RT_PCB.TRoutingCornerStyle.CornerStyle45;
                        cornerRounding = true;
                        break;
                    case PcbRoutingCornerStyle.CornerStyleAny:
                        cornerStyle = RT_PCB.TRoutingCornerStyle.CornerStyleAny;
                        break;
                    default:
                        break;
                }

                // Both values are written inside one domain invocation, rounding before style.
                // Each inner setter raises its own notification before the combined
                // PcbRoutingCornerStyle notification.
                InvokeDomainMethod(() => { CornerRounding = cornerRounding; CornerStyle = cornerStyle; });
                OnPropertyChanged(nameof(PcbRoutingCornerStyle));
            }
        }

        #endregion

        #region Restriction, clearance display and width mode getters and setters
        private bool GetRestrictTo9045()
        {
            return ParentObject.GetState_RestrictTo9045();
        }

        private void SetRestrictTo9045(bool newValue)
        {
            // The pattern used by the setters here: the value is passed to CallDomainSetter along
            // with a lambda that stores it on the parent, and the matching property is notified
            // afterwards.
            CallDomainSetter(val => ParentObject.SetState_RestrictTo9045(val), newValue);
            OnPropertyChanged(nameof(RestrictTo9045));
        }

        private bool GetDisplayClearanceBounds()
        {
            return ParentObject.GetState_DisplayClearanceBounds();
        }

        private void SetDisplayClearanceBounds(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_DisplayClearanceBounds(val), newValue);
            OnPropertyChanged(nameof(DisplayClearanceBounds));
        }

        private RT_PCB.TRoutingWidthMode GetRoutingWidthMode()
        {
            return ParentObject.GetTrackWidthMode(true);
        }

        private void SetRoutingWidthMode(RT_PCB.TRoutingWidthMode newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_RoutingWidthMode(val), newValue);
            OnPropertyChanged(nameof(RoutingWidthMode));
        }
        #endregion

        /// <summary>
        /// SetWidth runs inside InvokeDomainMethod from the Width setter.
        /// </summary>
        private void SetWidth(int value)
        {
            ParentObject.SetState_Width(value);
            // The width is stored first and the mode is then forced to user-defined, so the
            // explicitly entered width is marked as the user's choice.
            ParentObject.SetState_RoutingWidthMode(RT_PCB.TRoutingWidthMode.wmUserDefined);
        }

        private void SetHoleSize(int value)
        {
            // Without a net under the cursor the new hole size is dropped and nothing on the
            // parent changes.
            if (!IsNetAvailable())
            {
                return;
            }

            // In user-defined mode only the hole size is written. In any other mode both sizes are
            // written and the mode is switched. For example, in a rule-driven mode with diameter
            // 20, setting hole 10 stores hole 10 and diameter 20 and then sets the mode to
            // user-defined.
            if (ParentObject.GetState_ViaSizeMode() == RT_PCB.TRoutingWidthMode.wmUserDefined)
            {
                ParentObject.SetState_HoleSize(value);
            }
            else
            {
                SetViaSizeUserChoice(value, ParentObject.GetState_ViaDiameter());
            }
        }

        private void SetViaDiameter(int value)
        {
            if (!IsNetAvailable())
            {
                return;
            }

            // Mirrors SetHoleSize: a user-defined mode writes only the diameter. Otherwise the
            // current hole size is kept alongside the new diameter and the mode becomes
            // user-defined.
            if (ParentObject.GetState_ViaSizeMode() == RT_PCB.TRoutingWidthMode.wmUserDefined)
            {
                ParentObject.SetState_ViaDiameter(value);
            }
            else
            {
                SetViaSizeUserChoice(ParentObject.GetState_HoleSize(), value);
            }
        }

        // #361 Guard - Via Max size set + wmUserDefined with null Net in case of no Net under mouse cursor
        private bool IsNetAvailable()
        {
            // A null net means no net is under the cursor, which both via size setters treat as
            // "ignore the edit".
            if (ParentObject.GetState_Net() == null)
            {
                return false;
            }

            return true;
        }

        private void SetViaSizeUserChoice(int holeSize, int viaDiameter)
        {
            // Both dimensions are stored before the mode switch, so when the mode turns
            // user-defined the parent already holds the pair chosen by the user.
            ParentObject.SetState_HoleSize(holeSize);
            ParentObject.SetState_ViaDiameter(viaDiameter);
            ParentObject.SetState_ViaSizeMode(RT_PCB.TRoutingWidthMode.wmUserDefined);
        }

        public void NextRoutingViaStack()
        {
            // Both the parent and its via combination manager may be null, in which case nothing
            // happens. No notification is raised, so CurrentViaStack must be re-read by the
            // caller.
            ParentObject?.GetState_ViaCombinationManager()?.NextStack();
        }

        public void PrevRoutingViaStack()
        {
            ParentObject?.GetState_ViaCombinationManager()?.PrevStack();
        }

        //canChangeViaStack must refer to the state of the previous, so anything but false is true,
        //ideally should be disabled if SetState_NextLayer() == GetState_CurrentLayer(), but the two are pretty much always different
        public bool CanChangeViaStack
        {
            get
            {
                // Returns false when there is no parent or manager, and when there are zero or one
                // stacks. Only two or more stacks allow stepping.
                var viaCombinationManager = ParentObject?.GetState_ViaCombinationManager();
                if (viaCombinationManager == null) return false;

                var viaStackCount = viaCombinationManager.GetState_ViaStackCount();
                return viaStackCount > 1;
            }
        }

        public bool IsQuickRouting => GetIsQuickRouting();
        protected bool GetIsQuickRouting()
        {
            return ParentObject.GetState_LegacyRouter();
        }

        // mimics PolyRouting.pas:747
        public ViewModelWrapperCollection<PcbViaRoutingDataInfoWrapper> CurrentViaStack
        {
            get
            {
                // Returns an empty collection rather than null when there is no parent, when the
                // current and next layers share an ID (no layer change, hence no via), or when no
                // current stack exists.
                var result = new ViewModelWrapperCollection<PcbViaRoutingDataInfoWrapper>(new[] { this });

                // can't trust ParentObject.GetState_ViaStackCount(), no CTS with itself, other times it saw updates
                if (ParentObject == null || ParentObject.GetState_CurrentLayer().ID == ParentObject.GetState_NextLayer().ID) return result;

                var viaCombinationManager = ParentObject.GetState_ViaCombinationManager();
                if (viaCombinationManager == null || viaCombinationManager.GetState_ViaStackCount() == 0) return result;

                var currentStack = viaCombinationManager.GetState_CurrentStack();
                if (currentStack == null) return result;

                // Each via data entry of the current stack is wrapped in order, and the count is
                // re-read on every pass.
                for (int viaDataIndex = 0; viaDataIndex < currentStack.GetState_ViaDataCount(); viaDataIndex++)
                {
                    var backup = new PcbViaRoutingDataInfoWrapper(currentStack.GetState_ViaDataInfo(viaDataIndex));
                    result.Add(backup);
                }

                return result;
            }
        }

        /// <summary>
        /// Applies the same guards as CurrentViaStack, but returns null where CurrentViaStack
        /// returns an empty collection.
        /// </summary>
        public RT_PCB.IPCB_RoutingViaStackInfo GetCurrentStack()
        {
            // can't trust ParentObject.GetState_ViaStackCount(), no CTS with itself, other times it saw updates
            if (ParentObject == null || ParentObject.GetState_CurrentLayer().ID == ParentObject.GetState_NextLayer().ID) return null;

            var viaCombinationManager = ParentObject.GetState_ViaCombinationManager();
            if (viaCombinationManager == null || viaCombinationManager.GetState_ViaStackCount() == 0) return null;

            return viaCombinationManager.GetState_CurrentStack();
        }

        /// <summary>
        /// The options page is dropped before base disposal, after which the routing option getters
        /// return their false/0 defaults.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            options = null;
            base.Dispose(disposing);
        }

        public void InvalidateLoadedClasses()
        {
        }

        /// <summary>
        /// ActiveLayer is a plain alias of Layer, which means it reads and writes the parent's next
        /// layer.
        /// </summary>
        public TV7_Layer ActiveLayer
        {
            get => Layer;
            set => Layer = value;
        }

        /// <summary>
        /// Same source as Layers, but the raw layer objects are handed out unwrapped, and this
        /// method does not release them.
        /// </summary>
        public IEnumerable<RT_PCB.IPCB_LayerObject> GetAvailableLayers()
        {
            return ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.GetSignalLayers(Board, false);
        }

        /// <summary>
        /// A null filter is what EnumeratePadViaTemplates treats as "accept every template".
        /// </summary>
        public PadViaTemplateFilter GetTemplateFilter()
        {
            return null;
        }

        public RT_PCB.IPCB_PadViaTemplate GetTemplate()
        {
            return ParentObject.GetState_ViaTemplate();
        }

        /// <summary>
        /// Unlike SetViaTemplate, this raises no property notification after the domain write.
        /// </summary>
        public void SetTemplate(RT_PCB.IPCB_PadViaTemplate template)
        {
            CallDomainSetter(val => ParentObject.SetState_ViaTemplate(val), template);
        }

        /// <summary>
        /// This is an iterator: the rule is only fetched when enumeration starts, and it is
        /// released when enumeration finishes or the enumerator is disposed. Templates rejected by
        /// the filter are released at once; yielded templates are not released here.
        /// </summary>
        public IEnumerable<RT_PCB.IPCB_PadViaTemplate> EnumeratePadViaTemplates(PadViaTemplateFilter filter)
        {
            var rule = ParentObject.GetState_RoutingViaStyleRule();
            if (rule == null) yield break;

            using (new ComObjectReleaser(rule))
            for (int i = 0; i < rule.GetViaTemplateCount(); i++)
            {
                var template = rule.GetViaTemplate(i);
                if (filter == null || filter(template))
                {
                    yield return template;
                }
                else
                {
                    ComObjectReleaser.ReleaseComObject(template);
                }
            }
        }

        #endregion // Interface implementations

        public BasePcbRoutingInteractiveProcessDataObject()
        {
        }
        /// <param name="parentObject">DomainInteractionObj</param>
        /// <param name="DataObjectHelper">DataObjectHelper</param>
        public BasePcbRoutingInteractiveProcessDataObject(RT_PCB.IPCB_CustomInteractiveRoutingProcess parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// The base parent cast with as. It is null for any parent that is not a custom routing
        /// process, and the members here that dereference it without ?. need a routing-process
        /// parent.
        /// </summary>
        protected RT_PCB.IPCB_CustomInteractiveRoutingProcess ParentObject => base.ParentObject as RT_PCB.IPCB_CustomInteractiveRoutingProcess;

        // Returns Id of object. Cannot return Id of inner Core object because
        // it can't be created by it's Id
        public override int ObjectId => 1;

        /// <summary>
        /// Layer maps to the parent's next layer, the one a new segment will be placed on, not the
        /// current layer.
        /// </summary>
        public TV7_Layer Layer
        {
            get { return GetLayer(); }
            set { SetLayer(value); }
        }

        public bool PickupWidthFromExistingRoutes
        {
            get { return GetPickupWidthFromExistingRoutes(); }
            set { SetPickupWidthFromExistingRoutes(value); }
        }

        /// <summary>
        /// Read-only: follow mode is reported from the parent but cannot be set through this
        /// object.
        /// </summary>
        public bool FollowMode => GetFollowMode();

        public RT_PCB.TAdvancedRouteMode RouteMode
        {
            get { return GetRouteMode(); }
            set { SetRouteMode(value); }
        }

        /// <summary>
        /// CornerStyle and CornerRounding are the raw values behind PcbRoutingCornerStyle. Setting
        /// either one directly notifies only itself, not the combined property.
        /// </summary>
        public RT_PCB.TRoutingCornerStyle CornerStyle
        {
            get { return GetCornerStyle(); }
            set { SetCornerStyle(value); }
        }

        public bool CornerRounding
        {
            get { return GetCornerRounding(); }
            set { SetCornerRounding(value); }
        }

        public RT_PCB.TGlossEffort GlossEffort
        {
            get { return GetGlossEffort(); }
            set { SetGlossEffort(value); }
        }

        public RT_PCB.TGlossEffort NeighborGlossEffort
        {
            get { return GetNeighborGlossEffort(); }
            set { SetNeighborGlossEffort(value); }
        }

        public bool AutoTerminateRouting
        {
            get { return GetAutoTerminateRouting(); }
            set { SetAutoTerminateRouting(value); }
        }

        public bool AutoRemoveLoops
        {
            get { return GetAutoRemoveLoops(); }
            set { SetAutoRemoveLoops(value); }
        }

        public bool AutoRemoveAntennas
        {
            get { return GetAutoRemoveAntennas(); }
            set { SetAutoRemoveAntennas(value); }
        }

        public bool AllowViaPushing
        {
            get { return GetAllowViaPushing(); }
            set { SetAllowViaPushing(value); }
        }

        public bool FollowMouseTrail
        {
            get { return GetFollowMouseTrail(); }
            set { SetFollowMouseTrail(value); }
        }

        public bool PinSwapping
        {
            get { return GetPinSwapping(); }
            set { SetPinSwapping(value); }
        }

        public int SubnetJumperLength
        {
            get { return GetSubnetJumperLength(); }
            set { SetSubnetJumperLength(value); }
        }

        public bool AutoNecking
        {
            get { return GetAutoNecking(); }
            set { SetAutoNecking(value); }
        }

        /// <summary>
        /// Besides its own setter, this is cleared by DisplayClearanceBounds whenever bounds
        /// display is switched off.
        /// </summary>
        public bool ReduceClearanceDisplayArea
        {
            get { return GetReduceClearanceDisplayArea(); }
            set { SetReduceClearanceDisplayArea(value); }
        }

        #region Set- and Getters

        private TV7_Layer GetLayer()
        {
            return ParentObject.GetState_NextLayer();
        }

        private void SetLayer(TV7_Layer newValue)
        {
            // Writes the next layer through the domain setter. ActiveLayer reads the same value
            // but is not notified here.
            CallDomainSetter(val => ParentObject.SetState_NextLayer(val), newValue);
            OnPropertyChanged(nameof(Layer));
        }

        private bool GetPickupWidthFromExistingRoutes()
        {
            return ParentObject.GetState_PickupWidthFromExistingRoutes();
        }

        private void SetPickupWidthFromExistingRoutes(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_PickupWidthFromExistingRoutes(val), newValue);
            OnPropertyChanged(nameof(PickupWidthFromExistingRoutes));
        }

        private bool GetFollowMode()
        {
            return ParentObject.GetState_FollowMode();
        }

        private RT_PCB.TAdvancedRouteMode GetRouteMode()
        {
            return ParentObject.GetState_RouteMode();
        }

        private void SetRouteMode(RT_PCB.TAdvancedRouteMode newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_RouteMode(val), newValue);
            OnPropertyChanged(nameof(RouteMode));
        }

        private RT_PCB.TRoutingCornerStyle GetCornerStyle()
        {
            return ParentObject.GetState_RoutingCornerStyle();
        }

        private void SetCornerStyle(RT_PCB.TRoutingCornerStyle newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_RoutingCornerStyle(val), newValue);
            OnPropertyChanged(nameof(CornerStyle));
        }

        private bool GetCornerRounding()
        {
            return ParentObject.GetState_CornerRounding();
        }

        private void SetCornerRounding(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_CornerRounding(val), newValue);
            OnPropertyChanged(nameof(CornerRounding));
        }

        private RT_PCB.TGlossEffort GetGlossEffort()
        {
            return ParentObject.GetState_GlossEffort();
        }

        private void SetGlossEffort(RT_PCB.TGlossEffort newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_GlossEffort(val), newValue);
            OnPropertyChanged(nameof(GlossEffort));
        }

        private RT_PCB.TGlossEffort GetNeighborGlossEffort()
        {
            return ParentObject.GetState_NeighborGlossEffort();
        }

        private void SetNeighborGlossEffort(RT_PCB.TGlossEffort newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_NeighborGlossEffort(val), newValue);
            OnPropertyChanged(nameof(NeighborGlossEffort));
        }

        private bool GetAutoTerminateRouting()
        {
            return ParentObject.GetState_AutoTerminateRouting();
        }

        private void SetAutoTerminateRouting(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_AutoTerminateRouting(val), newValue);
            OnPropertyChanged(nameof(AutoTerminateRouting));
        }

        private bool GetAutoRemoveLoops()
        {
            return ParentObject.GetState_AutoRemoveLoops();
        }

        private void SetAutoRemoveLoops(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_AutoRemoveLoops(val), newValue);
            OnPropertyChanged(nameof(AutoRemoveLoops));
        }

        private bool GetAutoRemoveAntennas()
        {
            return ParentObject.GetState_AutoRemoveAntennas();
        }

        private void SetAutoRemoveAntennas(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_AutoRemoveAntennas(val), newValue);
            OnPropertyChanged(nameof(AutoRemoveAntennas));
        }

        private bool GetAllowViaPushing()
        {
            return ParentObject.GetState_AllowViaPushing();
        }

        private void SetAllowViaPushing(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_AllowViaPushing(val), newValue);
            OnPropertyChanged(nameof(AllowViaPushing));
        }

        private bool GetFollowMouseTrail()
        {
            return ParentObject.GetState_FollowMouseTrail();
        }

        private void SetFollowMouseTrail(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_FollowMouseTrail(val), newValue);
            OnPropertyChanged(nameof(FollowMouseTrail));
        }

        private bool GetPinSwapping()
        {
            return ParentObject.GetState_PinSwapping();
        }

        private void SetPinSwapping(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_PinSwapping(val), newValue);
            OnPropertyChanged(nameof(PinSwapping));
        }

        private int GetSubnetJumperLength()
        {
            return ParentObject.GetState_SubnetJumperLength();
        }

        private void SetSubnetJumperLength(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_SubnetJumperLength(val), newValue);
            OnPropertyChanged(nameof(SubnetJumperLength));
        }

        private bool GetAutoNecking()
        {
            return ParentObject.GetState_AutoNecking();
        }

        private void SetAutoNecking(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_AutoNecking(val), newValue);
            OnPropertyChanged(nameof(AutoNecking));
        }

        private bool GetReduceClearanceDisplayArea()
        {
            return ParentObject.GetState_ReduceClearanceDisplayArea();
        }

        private void SetReduceClearanceDisplayArea(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_ReduceClearanceDisplayArea(val), newValue);
            OnPropertyChanged(nameof(ReduceClearanceDisplayArea));
        }
        #endregion
    }
}
