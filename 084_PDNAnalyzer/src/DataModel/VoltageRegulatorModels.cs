namespace PDNA.DataModel
{
    /// <summary>
    /// A regulator that feeds one network (OutNetwork) from another (InNetwork).
    /// </summary>
    public abstract class VoltageRegulatorModel : CompPinModel
    {
        public NetworkModel InNetwork { get; set; }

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

        public TerminalModel InTerminal { get; set; }

        public TerminalModel OutTerminal { get; set; }

        public TerminalModel RefTerminal { get; set; }
    }

    public abstract class SwitchedModeVRMModelBase : VoltageRegulatorModel
    {
        public bool EnableEfficiency { get; set; }

        public double EfficiencyParameter { get; set; }

        public double FixedCurrentParameter { get; set; }

        public TerminalModel InPlusTerminal { get; set; }

        public TerminalModel InMinusTerminal { get; set; }

        public TerminalModel OutPlusTerminal { get; set; }

        public TerminalModel OutMinusTerminal { get; set; }
    }

    public class SwitchedModeVRMModel : SwitchedModeVRMModelBase
    {
        public override DeviceType DeviceType => DeviceType.SwitchedMode;
    }

    public class SwitchedModeSenseVRMModel : SwitchedModeVRMModelBase
    {
        public override DeviceType DeviceType => DeviceType.SwitchedModeSense;

        public TerminalModel SensePlusTerminal { get; set; }

        public TerminalModel SenseMinusTerminal { get; set; }
    }
}
