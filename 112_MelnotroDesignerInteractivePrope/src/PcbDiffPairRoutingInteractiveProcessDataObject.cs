/*
 * Presents an interactive differential-pair routing process to a property panel. It shows pair
 * name and class, gap limits from the diff-pair rule, per-net lengths and delays, and clickable
 * summaries of the via and diff-pair rules. The pair is reached two ways: the process's
 * GetState_DifferentialPair supplies the name, while the routed net's GetPCBDifferentialPair
 * supplies classes, lengths and delays. Setters pass through CallDomainSetter and then raise a
 * property change. Single-net members required by the implemented interfaces throw
 * NotSupportedException. The type id switches to a dedicated quick-routing id when IsQuickRouting
 * is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.Utils;

using Melnotro.Controls.Wpf;

using Melnotro.Dxp.Classes;
using Melnotro.Dxp.Interfaces;

using PCBInterfaces;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbDiffPairRoutingInteractiveProcessDataObject : BasePcbRoutingInteractiveProcessDataObject,
                                                                    INetInformationDataObject,
                                                                    IRoutingRulesDataObject,
                                                                    IRoutingClearanceOptionsDataObject,
                                                                    IRoutingMiterAndArcSizeDataObject
    {
        /// <summary>
        /// Read fresh on every access. A null result means no diff-pair rule; MinGap, MaxGap,
        /// DiffPairRuleExists and EditDiffPairRule check for that.
        /// </summary>
        private IPCB_DifferentialPairsRoutingRule DiffPairRule => (ParentObject as IPCB_InteractiveDiffPairRoutingProcess).GetState_DiffPairRule();

        public string DiffPairClassName
        {
            get => GetDiffPairClassName();
        }

        public string DiffPairName
        {
            get => GetDiffPairName();
        }

        private string GetDiffPairName()
        {
            var diffPair = (ParentObject as IPCB_InteractiveDiffPairRoutingProcess).GetState_DifferentialPair();
            if (diffPair is null)
                return "N/A";
            // A missing name falls back to "N/A", the text IsDiffPairAvailable compares against.
            return diffPair.GetState_Name() ?? "N/A";
        }

        private string GetDiffPairClassName()
        {
            // Uses the pair found through the routed net, not the process's own pair that
            // GetDiffPairName reads.
            return DataObjectHelper.PcbHelperService.GetClassNameForDiffPair(DiffPair, Board);
        }

        //
        // Summary:
        //     Allows the user to edit the current differential pair rule.
        //
        // Returns:
        //     True if the user clicked Ok, false otherwise.
        public bool EditDiffPairRule()
        {
            var rule = DiffPairRule;
            // Short-circuits: with no rule, no dialog opens and the result is false. Otherwise the
            // single-rule editor is opened with a zero window handle, and its result is returned.
            return rule is not null && (BasePcbDataObject.PcbIntf as IPCBServerModule).GetState_UIManager().RunEditSingleRule(IntPtr.Zero, rule, this.Board as IPCB_Board2, null);
        }

        public List<string> DiffPairClasses
        {
            get
            {
                var entryMap = new Dictionary<TClassMemberKind, RT_PCB.IPCB_Primitive>();
                // Each GetDifferentialPair call rereads the pair from the current net.
                if (GetDifferentialPair() is not null)
                {
                    entryMap.Add(TClassMemberKind.ePCB_ClassKind_DiffPair, GetDifferentialPair());
                    if (DataObjectHelper.PcbHelperService.GetClassNamesForPrimitives(Board, entryMap, false).TryGetValue(TClassMemberKind.ePCB_ClassKind_DiffPair, out var result))
                    {
                        if (result.Count > 0)
                        {
                            return result;
                        }
                    }
                }
                return new List<string>();
            }
        }

        /// <summary>
        /// Availability is inferred from the "N/A" placeholder, not from a null check on the pair.
        /// </summary>
        public bool IsDiffPairAvailable => !string.Equals(DiffPairName, "N/A");

        public bool IsDiffPairClassAvailable
        {
            get
            {
                return !string.Equals(DiffPairClassName, "N/A");
            }
        }

        public bool DiffPairRuleExists => DiffPairRule is not null;

        //
        // Summary:
        //     Indicates whether any of the connected net's projects are available to pin swap.
        public bool IsProjectAvailableForPinSwap => (ParentObject as IPCB_InteractiveDiffPairRoutingProcess).ProjectAvailableForPinSwap(out _);

        //
        // Summary:
        //     Gets the error (if any) for why project pin swapping is not available.
        public string PinSwapperError
        {
            get
            {
                // The message is returned only when pin swapping is unavailable; otherwise the
                // property reads null.
                var available = (ParentObject as IPCB_InteractiveDiffPairRoutingProcess).ProjectAvailableForPinSwap(out var message);
                return available ? null : message;
            }
        }

        public int MaxGap => GetMaxGap();

        public int MinGap => GetMinGap();

        private int GetMinGap()
        {
            var rule = DiffPairRule;
            if (rule is null)
                return 0;
            // Gap limits are per layer and use the current Layer. Without a rule both MinGap and
            // MaxGap report 0.
            return rule.GetState_MinGap(Layer);
        }

        private int GetMaxGap()
        {
            var rule = DiffPairRule;
            if (rule is null)
                return 0;
            return rule.GetState_MaxGap(Layer);
        }

        public List<PcbRoutingRulesWrapper> AvailableRules => GetAvailableRules();

        /// <summary>
        /// Builds the entries in a fixed order, via rule first, then the diff-pair rule; the list
        /// is empty when neither rule exists. Each entry pairs its display text with a command that
        /// opens that rule's editor.
        /// </summary>
        private List<PcbRoutingRulesWrapper> GetAvailableRules()
        {
            var result = new List<PcbRoutingRulesWrapper>();

            if (ViaRuleExists)
            {
                var command = new SimpleCommand(EditRoutingViaStyleRule);

                // Template mode lists the template names separated by commas. Otherwise the text
                // reads min diameter/min hole-max diameter/max hole, for example "Via
                // Constraint...a/b-c/d", with each value converted to the current measurement
                // system.
                if (ViaRuleUseTemplates)
                {
                    string via = "Via Constraint..." + string.Join(",", ViaRuleTemplateNames);
                    result.Add(new PcbRoutingRulesWrapper(via, command));
                }
                else
                {
                    string via = "Via Constraint..." + $"{lengthConverter.Convert(ViaRuleMinDiameter, MeasurementSystem)}/{lengthConverter.Convert(ViaRuleMinHoleSize, MeasurementSystem)}" +
                                 $"-{lengthConverter.Convert(ViaRuleMaxDiameter, MeasurementSystem)}/{lengthConverter.Convert(ViaRuleMaxHoleSize, MeasurementSystem)}";

                    result.Add(new PcbRoutingRulesWrapper(via, command));
                }
            }

            if (DiffPairRuleExists)
            {
                // The lambda discards the bool that EditDiffPairRule returns.
                var command = new SimpleCommand(() => EditDiffPairRule());
                // Produces "Width=min...max, Gap=min...max". Gaps come from the rule for the
                // current layer and widths from the base class, all passed through the shared
                // converter.
                var diffPair = $"Differential Pair...Width={lengthConverter.Convert(MinWidth, MeasurementSystem)}...{lengthConverter.Convert(MaxWidth, MeasurementSystem)}, " +
                               $"Gap={lengthConverter.Convert(MinGap, MeasurementSystem)}...{lengthConverter.Convert(MaxGap, MeasurementSystem)}";
                result.Add(new PcbRoutingRulesWrapper(diffPair, command));

            }
            return result;
        }

        private IPCB_DifferentialPair GetDifferentialPair()
        {
            // Null when there is no net, the net is not IPCB_Net2, or the net has no pair.
            return (ParentObject?.GetState_Net() as IPCB_Net2)?.GetPCBDifferentialPair();
        }

        public long PositiveNetLength
        {
            get
            {
                var diffPair = GetDifferentialPair();
                // long.MaxValue stands for "no length" when there is no pair, or the positive net
                // is not IPCB_Net2.
                if (diffPair is null)
                    return long.MaxValue;
                var positiveNet = diffPair.GetState_PositiveNet() as IPCB_Net2;
                if (positiveNet is not null)
                {
                    long signalLength = positiveNet.GetState_SignalLength();
                    // A signal length of -1 falls back to the routed length; any other value is
                    // returned as is.
                    if (signalLength == -1)
                    {
                        return positiveNet.GetState_RoutedLength64();
                    }
                    return signalLength;
                }
                return long.MaxValue;
            }
        }

        public double PositiveNetDelay
        {
            get
            {
                var diffPair = GetDifferentialPair();
                // NaN stands for "no delay" when there is no pair, or the net does not expose
                // IPCB_PrimDelay.
                if (diffPair is null)
                    return double.NaN;
                var positiveNet = diffPair.GetState_PositiveNet() as IPCB_PrimDelay;
                if (positiveNet is not null)
                {
                    return positiveNet.GetState_PropagationDelay();
                }
                return double.NaN;
            }
        }

        public long NegativeNetLength
        {
            get
            {
                var diffPair = GetDifferentialPair();
                // Same rules as PositiveNetLength, applied to the negative net.
                if (diffPair is null)
                    return long.MaxValue;
                var negativeNet = diffPair.GetState_NegativeNet() as IPCB_Net2;
                if (negativeNet is not null)
                {
                    long signalLength = negativeNet.GetState_SignalLength();
                    if (signalLength == -1)
                    {
                        return negativeNet.GetState_RoutedLength64();
                    }
                    return signalLength;
                }
                return long.MaxValue;
            }
        }

        public double NegativeNetDelay
        {
            get
            {
                var diffPair = GetDifferentialPair();
                if (diffPair is null)
                    return double.NaN;
                var negativeNet = diffPair.GetState_NegativeNet() as IPCB_PrimDelay;
                if (negativeNet is not null)
                {
                    return negativeNet.GetState_PropagationDelay();
                }
                return double.NaN;
            }
        }

        public IPCB_Board2 CurrentBoard => this.Board as IPCB_Board2;
        public IPCB_DifferentialPair DiffPair => GetDifferentialPair();

        /// <summary>
        /// Type id reported by ObjectTypeId while quick routing is active.
        /// </summary>
        public static Guid PcbDiffPairRoutingInteractiveProcessQuickDataObject = new Guid("2acc89bc-e2d5-47df-9452-d62764edbb17");

        public override Guid ObjectTypeId
        {
            get
            {
                // Outside quick routing the base class id is kept, so both modes map to distinct
                // data object types.
                if(!IsQuickRouting)
                {
                    return base.ObjectTypeId;
                }
                return PcbDiffPairRoutingInteractiveProcessQuickDataObject;
            }
        }

        /// <summary>
        /// Shared by both rule summary texts to format lengths in the current measurement system.
        /// </summary>
        private readonly ValueConverters.LengthValueConverter lengthConverter = new ValueConverters.LengthValueConverter();

        /// <summary>
        /// These single-net interface members have no meaning for a pair, so any read, including a
        /// binding to them, throws.
        /// </summary>
        public string NetName { get => throw new NotSupportedException("is not supposed to be used for this class"); }
        
        public string NetClassName { get => throw new NotSupportedException("is not supposed to be used for this class"); }
        
        public List<string> NetClasses { get => throw new NotSupportedException("is not supposed to be used for this class"); }
        
        public long NetLength { get => throw new NotSupportedException("is not supposed to be used for this class"); }
        
        public double Delay { get => throw new NotSupportedException("is not supposed to be used for this class"); }
        
        /// <summary>
        /// Both the getter and the setter throw, matching the single-net members above.
        /// </summary>
        public double MinimumArcSize 
        { 
            get => throw new NotSupportedException("is not supposed to be used for this class");
            set => throw new NotSupportedException("is not supposed to be used for this class");
        }

        public PcbDiffPairRoutingInteractiveProcessDataObject()
        {
        }

        public PcbDiffPairRoutingInteractiveProcessDataObject(IPCB_CustomInteractiveRoutingProcess parentObject,
            IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Re-exposes the base parent under the same type. The diff-pair members cast it to
        /// IPCB_InteractiveDiffPairRoutingProcess themselves.
        /// </summary>
        protected new IPCB_CustomInteractiveRoutingProcess ParentObject => base.ParentObject;

        public override int ObjectId => 3;

        public bool ShowLengthGauge
        {
            get => GetShowLengthGauge();
            set => SetShowLengthGauge(value);
        }

        public TRoutingDiffPairGapMode GapMode
        {
            get => GetGapMode();
            set => SetGapMode(value);
        }

        public double MiterSize
        {
            get => GetMiterSize();
            set => SetMiterSize(value);
        }

        private bool GetShowLengthGauge()
        {
            return (ParentObject as IPCB_InteractiveDiffPairRoutingProcess).GetState_ShowLengthGauge();
        }

        private void SetShowLengthGauge(bool newValue)
        {
            // The change goes through CallDomainSetter, and the notice is raised afterwards using
            // nameof, so it follows a rename of the property.
            this.CallDomainSetter<bool>((val) =>
            {
                (ParentObject as IPCB_InteractiveDiffPairRoutingProcess).SetState_ShowLengthGauge(val);
            }, newValue);
            OnPropertyChanged(nameof(ShowLengthGauge));
        }

        private TRoutingDiffPairGapMode GetGapMode()
        {
            return (ParentObject as IPCB_InteractiveDiffPairRoutingProcess).GetState_GapMode();
        }

        private void SetGapMode(TRoutingDiffPairGapMode newValue)
        {
            // Same pattern as SetShowLengthGauge, applied to the gap mode on the diff-pair
            // process.
            this.CallDomainSetter<TRoutingDiffPairGapMode>((val) =>
            {
                (ParentObject as IPCB_InteractiveDiffPairRoutingProcess).SetState_GapMode(val);
            }, newValue);
            OnPropertyChanged(nameof(GapMode));
        }

        private double GetMiterSize()
        {
            // Miter size is read from the general routing process interface, with no diff-pair
            // cast.
            return this.ParentObject.GetState_MiterSize();
        }

        private void SetMiterSize(double newValue)
        {
            this.CallDomainSetter<double>((val) =>
            {
                this.ParentObject.SetState_MiterSize(val);
            }, newValue);
            OnPropertyChanged(nameof(MiterSize));
        }

    }
}
