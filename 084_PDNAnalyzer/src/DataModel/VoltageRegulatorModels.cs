/*
 * Models voltage regulators as devices that link two networks. A shared base holds the two
 * networks, the source values and the current criteria. The linear model adds quiescent current, a
 * dissipation criterion and in, out and reference terminals. The switched-mode models add
 * efficiency settings and four terminals, and the sense variant adds two more.
 */
using System.ComponentModel;

namespace PDNA.DataModel
{
    /// <summary>
    /// A regulator that feeds one network (OutNetwork) from another (InNetwork).
    /// </summary>
    public abstract class VoltageRegulatorModel : CompPinModel
    {
        /// <summary>
        /// These are hidden from property grids like the terminals. Clone copies the references, so
        /// a cloned regulator points at the same NetworkModel objects.
        /// </summary>
        [Browsable(false)]
        public NetworkModel InNetwork { get; set; }

        [Browsable(false)]
        public NetworkModel OutNetwork { get; set; }

        public double VoltageParameter { get; set; }

        public double ResistanceParameter { get; set; }

        public double MaxCurrentCriteria { get; set; }

        public double MaxPowerPinsCurrentCriteria { get; set; }

        public double MaxGndPinsCurrentCriteria { get; set; }
    }

    public class LinearVRMModel : VoltageRegulatorModel
    {
        public override DeviceType DeviceType => DeviceType.Linear;

        public double QuiescentCurrentParameter { get; set; }

        public double MaxPowerDissipationCriteria { get; set; }

        [Browsable(false)]
        public TerminalModel InTerminal { get; set; }

        [Browsable(false)]
        public TerminalModel OutTerminal { get; set; }

        [Browsable(false)]
        public TerminalModel RefTerminal { get; set; }
    }

    public abstract class SwitchedModeVRMModelBase : VoltageRegulatorModel
    {
        public bool EnableEfficiency { get; set; }

        public double EfficiencyParameter { get; set; }

        public double FixedCurrentParameter { get; set; }

        [Browsable(false)]
        public TerminalModel InPlusTerminal { get; set; }

        [Browsable(false)]
        public TerminalModel InMinusTerminal { get; set; }

        [Browsable(false)]
        public TerminalModel OutPlusTerminal { get; set; }

        [Browsable(false)]
        public TerminalModel OutMinusTerminal { get; set; }
    }

    /// <summary>
    /// The two switched-mode models differ only in the DeviceType they report and the sense
    /// terminals the second one adds.
    /// </summary>
    public class SwitchedModeVRMModel : SwitchedModeVRMModelBase
    {
        public override DeviceType DeviceType => DeviceType.SwitchedMode;
    }

    public class SwitchedModeSenseVRMModel : SwitchedModeVRMModelBase
    {
        public override DeviceType DeviceType => DeviceType.SwitchedModeSense;

        [Browsable(false)]
        public TerminalModel SensePlusTerminal { get; set; }

        [Browsable(false)]
        public TerminalModel SenseMinusTerminal { get; set; }
    }
}
