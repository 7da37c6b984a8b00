/*
 * Presents an interactive routing process to a property panel. It shows information about the net
 * being routed and its differential pair, summaries of the routing rules, and whether pin swapping
 * is available, and it exposes editable routing options. The information properties are worked out
 * again from the process's current net on every read, and "N/A" marks a missing value; the
 * Is...Available flags compare against that string. Each option is read from the process, written
 * through CallDomainSetter, and then announced with a change notification. AvailableRules turns
 * the via and width rules into display strings, each paired with a command that calls back into
 * the process.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Edp.Interfaces;
using RT_PCB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Melnotro.Controls.Wpf;

using System.ComponentModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbRoutingInteractiveProcessDataObject : BasePcbRoutingInteractiveProcessDataObject, INetInformationDataObject,
        IRoutingRulesDataObject, IRoutingClearanceOptionsDataObject, IRoutingLengthGaugeDataObject,
        IRoutingPadEntryStabilityDataObject, IRoutingMiterAndArcSizeDataObject
    {
        public string NetClassName => GetNetClassName();
        public List<string> NetClasses
        {
            get
            {
                // Asks the helper service about a single entry keyed as a net. The result is an
                // empty new list when there is no net, when the result has no net entry, or when
                // that entry is empty.
                Dictionary<TClassMemberKind, IPCB_Primitive> primitivesToFind = [];
                if (Net != null)
                {
                    primitivesToFind.Add(TClassMemberKind.Net, Net);
                    if (((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService
                    .GetClassNamesForPrimitives(Board, primitivesToFind, false).TryGetValue(TClassMemberKind.Net, out List<string> netClasses) && netClasses.Count > 0)
                        return netClasses;
                }
                return [];
            }
        }
        /// <summary>
        /// True unless the class name is exactly the string "N/A".
        /// </summary>
        public bool IsNetClassAvailable => !string.Equals(NetClassName, "N/A");
        public List<string> DiffPairClasses
        {
            get
            {
                // Works like NetClasses but is keyed on the differential pair; it returns an empty
                // list when the net is not in a pair.
                Dictionary<TClassMemberKind, IPCB_Primitive> primitivesToFind = [];
                if (DiffPair != null)
                {
                    primitivesToFind.Add(TClassMemberKind.DifferentialPair, DiffPair);
                    if (((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService
                    .GetClassNamesForPrimitives(Board, primitivesToFind, false).TryGetValue(TClassMemberKind.DifferentialPair, out List<string> diffPairClasses) && diffPairClasses.Count > 0)
                        return diffPairClasses;
                }
                return [];
            }
        }
        public string Impedance => GetImpedance();
        public string NetName => GetNetName();
        public bool IsNetNameAvailable => !string.Equals(NetName, "N/A");
        public string MaxCurrent => GetMaxCurrent();
        public double Delay => GetDelay();
        public string DiffPairName => GetDiffPairName();
        public bool IsDiffPairAvailable => !string.Equals(DiffPairName, "N/A");
        public string DiffPairClassName => GetDiffPairClassName();
        /// <summary>
        /// Uses a null-conditional call here, unlike DiffPair and the private getters, which call
        /// ParentObject directly.
        /// </summary>
        public IPCB_Net Net => ParentObject?.GetState_Net();
        public IPCB_DifferentialPair DiffPair
        {
            get
            {
                IPCB_Net net = ParentObject.GetState_Net();
                // Null when there is no net, when the net is not in a differential pair, or when
                // the net does not implement IPCB_Net2.
                if (net == null || !net.GetState_InDifferentialPair())
                    return null;
                return (net as IPCB_Net2)?.GetPCBDifferentialPair();
            }
        }
        protected virtual string GetDiffPairName()
        {
            var diffPair = DiffPair;
            if (diffPair == null) return "N/A";
            // A pair whose name is null also maps to "N/A", so IsDiffPairAvailable is false for
            // it.
            return diffPair.GetState_Name() ?? "N/A";
        }
        private string GetDiffPairClassName()
        {
            var diffPair = DiffPair;
            if (diffPair == null) return "N/A";
            return ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.GetClassNameForDiffPair(diffPair, Board);
        }
        /// <summary>
        /// Formats the rule lengths in the current MeasurementSystem for the AvailableRules
        /// strings.
        /// </summary>
        private readonly LengthValueConverter lengthConverter = new LengthValueConverter();
        public List<PcbRoutingRulesWrapper> AvailableRules => GetAvailableRules();
        /// <summary>
        /// Adds the via entry first and the width entry second, and returns an empty list when
        /// neither rule exists. The via text lists template names joined by commas with no space,
        /// so templates A and B give "Via Constraint...A,B". Without templates it reads min
        /// diameter/min hole-max diameter/max hole.
        /// </summary>
        private List<PcbRoutingRulesWrapper> GetAvailableRules()
        {
            var rulesList = new List<PcbRoutingRulesWrapper>();
            if (ViaRuleExists)
            {
                var editViaRuleCommand = new SimpleCommand(EditRoutingViaStyleRule);
                if (ViaRuleUseTemplates)
                {
                    rulesList.Add(new PcbRoutingRulesWrapper(
                        "Via Constraint..." + string.Join(",", ViaRuleTemplateNames),
                        editViaRuleCommand));
                }
                else
                {
                    rulesList.Add(new PcbRoutingRulesWrapper(
                        "Via Constraint..." +
                        $"{lengthConverter.Convert(ViaRuleMinDiameter, MeasurementSystem)}/" +
                        $"{lengthConverter.Convert(ViaRuleMinHoleSize, MeasurementSystem)}-" +
                        $"{lengthConverter.Convert(ViaRuleMaxDiameter, MeasurementSystem)}/" +
                        $"{lengthConverter.Convert(ViaRuleMaxHoleSize, MeasurementSystem)}", editViaRuleCommand));
                }
            }

            if (WidthRuleExists)
            {
                var editWidthRuleCommand = new SimpleCommand(EditMaxMinWidthRule);
                // The width text runs minimum-preferred-maximum; for example 5, 8 and 10 in the
                // converted units give "Width Constraint...5-8-10" plus whatever unit text the
                // converter adds.
                var widthRule = new PcbRoutingRulesWrapper(
                    "Width Constraint..." +
                    $"{lengthConverter.Convert(MinWidth, MeasurementSystem)}-" +
                    $"{lengthConverter.Convert(PreferredWidth, MeasurementSystem)}-" +
                    $"{lengthConverter.Convert(MaxWidth, MeasurementSystem)}", editWidthRuleCommand);
                rulesList.Add(widthRule);

            }
            return rulesList;
        }
        /// <summary>
        /// Reads the preferred hole width while the releaser is still in scope; the value is
        /// returned before the using block ends.
        /// </summary>
        private int GetViaRuleHoleSize()
        {
            IPCB_RoutingViaStyleRule viaStyle = ParentObject.GetState_RoutingViaStyleRule();
            if (viaStyle != null)
            {
                using (ComObjectReleaser releaser = new ComObjectReleaser(viaStyle))
                {
                    return viaStyle.GetState_PreferedHoleWidth();
                }
            }
            // int.MaxValue stands in for "no via style rule".
            return int.MaxValue;
        }
        private string GetMaxCurrent()
        {
            return "N/A";
        }
        private double GetDelay()
        {
            var net = ParentObject.GetState_Net() as IPCB_PrimDelay;
            // Gives 0.0 when there is no net or the net does not implement IPCB_PrimDelay.
            if (net == null) return default;
            return net.GetState_PropagationDelay();
        }

        private string GetNetName()
        {
            var net = ParentObject.GetState_Net();
            if (net == null) return "N/A";

            // The name is read inside the using block, so it is taken before the releaser is
            // disposed; a null name becomes "N/A".
            using (ComObjectReleaser releaser = new ComObjectReleaser(net))
            {
                string netName = net.GetState_Name();
                return netName ?? "N/A";
            }
        }

        public long NetLength
        {
            get
            {
                var net = ParentObject?.GetState_Net() as IPCB_Net2;
                if (net != null)
                {
                    long signalLength = net.GetState_SignalLength();
                    // A signal length of -1 and a missing net both give long.MaxValue, so callers
                    // see a single value for "no length".
                    return signalLength != -1 ? signalLength : long.MaxValue;
                }
                return long.MaxValue;
            }
        }
        private string GetImpedance()
        {
            // A zero or negative impedance gives "N/A"; a positive value is rounded to two places,
            // for example 50.456 becomes "50.46 Ohms".
            if (ParentObject.GetState_Impedance() > 0)
                return $"{Math.Round(ParentObject.GetState_Impedance(), 2)} Ohms";
            return "N/A";
        }

        private string GetNetClassName()
        {
            return ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.GetClassNameForNet(ParentObject.GetState_Net(), Board);
        }
        /// <summary>
        /// This is public and is also the target of the width-rule command built in
        /// GetAvailableRules; the process call runs through InvokeDomainMethod.
        /// </summary>
        public void EditMaxMinWidthRule()
        {
            InvokeDomainMethod(() =>
            {
                ParentObject.EditMaxMinWidthRule();
            });
        }

        public bool IsProjectAvailableForPinSwap
        {
            get
            {
                // The error text is thrown away here; PinSwapperError makes the same call to get
                // it.
                string errMsg = null;
                return ParentObject.ProjectAvailableForPinSwap(out errMsg);
            }
        }

        public string PinSwapperError
        {
            get
            {
                // Null when pin swap is available, and otherwise the message returned through
                // errMsg.
                string errMsg = null;
                if (ParentObject.ProjectAvailableForPinSwap(out errMsg))
                    return null;
                return errMsg;
            }
        }
        public bool WidthRuleExists
        {
            get
            {
                // A differential-pair rule alone is enough, so the width entry in AvailableRules
                // can appear with no plain width rule.
                return ParentObject.GetState_WidthRule() != null ||
                       ParentObject.GetState_DiffPairRule() != null;
            }
        }
        public PCBInterfaces.IPCB_Board2 CurrentBoard
        {
            get
            {
                // Null when the board does not implement IPCB_Board2.
                return Board as PCBInterfaces.IPCB_Board2;
            }
        }
        public PcbRoutingInteractiveProcessDataObject()
        {
        }

        public PcbRoutingInteractiveProcessDataObject(IPCB_InteractiveRoutingProcess parentObject,
            IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        #region Quick Route Support
        public override Guid ObjectTypeId
        {
            get
            {
                // In quick-routing mode a separate type identifier is reported instead of the base
                // one.
                return IsQuickRouting ? PcbRoutingInteractiveProcessQuickDataObject : base.ObjectTypeId;
            }
        }
        public static Guid PcbRoutingInteractiveProcessQuickDataObject = new Guid("eededa90-78e2-4ac6-b2db-8bbc089a0f02");
        #endregion


        /// <summary>
        /// Hides the base ParentObject with a cast; if the process is not this type it is null, and
        /// the private getters that call it directly would throw NullReferenceException.
        /// </summary>
        protected new IPCB_InteractiveRoutingProcess ParentObject
            => base.ParentObject as IPCB_InteractiveRoutingProcess;

        /// <summary>
        /// The literal 01 is simply the integer 1.
        /// </summary>
        public override int ObjectId => 01;

        public THuggingStyle HuggingStyle
        {
            get => GetHuggingStyle();
            set => SetHuggingStyle(value);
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

        public bool ShowLengthGauge
        {
            get => GetShowLengthGauge();
            set => SetShowLengthGauge(value);
        }

        public double MinimumArcSize
        {
            get => GetMinimumArcSize();
            set => SetMinimumArcSize(value);
        }

        private THuggingStyle GetHuggingStyle()
        {
            return ParentObject.GetState_HuggingStyle();
        }

        /// <summary>
        /// All five option setters follow this pattern: the process setter runs inside
        /// CallDomainSetter, then a change is raised under the public property's name.
        /// </summary>
        private void SetHuggingStyle(THuggingStyle newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_HuggingStyle(val);
            }, newValue);
            OnPropertyChanged(nameof(HuggingStyle));
        }
        private int GetPadEntryStability()
        {
            return ParentObject.GetState_PadEntryStability();
        }

        private void SetPadEntryStability(int newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_PadEntryStability(val);
            }, newValue);
            OnPropertyChanged(nameof(PadEntryStability));
        }

        private double GetMiterSize()
        {
            return ParentObject.GetState_MiterSize();
        }

        private void SetMiterSize(double newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_MiterSize(val);
            }, newValue);
            OnPropertyChanged(nameof(MiterSize));
        }

        private bool GetShowLengthGauge()
        {
            return ParentObject.GetState_ShowLengthGauge();
        }

        private void SetShowLengthGauge(bool newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_ShowLengthGauge(val);
            }, newValue);
            OnPropertyChanged(nameof(ShowLengthGauge));
        }

        private double GetMinimumArcSize()
        {
            return ParentObject.GetState_MinimumArcSize();
        }

        private void SetMinimumArcSize(double newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_MinimumArcSize(val);
            }, newValue);
            OnPropertyChanged(nameof(MinimumArcSize));
        }
    }
}
