/*
 * Models the devices of a power network that sit on component pins: sources, loads, series
 * elements and passives, each reporting a fixed DeviceType. Devices with power and ground
 * terminals share one base, and loads add minimum and maximum voltage criteria. Browsable(false)
 * hides the terminal links and the kind from property grids, so only the values are edited there.
 */
using System.ComponentModel;

namespace PDNA.DataModel
{
    public enum DeviceType
    {
        BatterySource,
        CurrentLoad,
        ResisterLoad,
        SeriesElement,
        Passive,
        Linear,
        SwitchedMode,
        SwitchedModeSense
    }

    /// <summary>
    /// A device of a power network modelled on the pins of a component.
    /// </summary>
    public abstract class CompPinModel
    {
        /// <summary>
        /// Each concrete model returns its own constant, so callers can tell the kind without type
        /// tests.
        /// </summary>
        [Browsable(false)]
        public abstract DeviceType DeviceType { get; }

        /// <summary>
        /// A copy to edit: the values are its own, the terminals and networks are shared.
        /// </summary>
        public CompPinModel Clone()
        {
            // The copy keeps the runtime type, so a cloned CurrentLoadModel is still a
            // CurrentLoadModel. Changing a terminal object through the copy also changes it for
            // the original.
            return (CompPinModel)MemberwiseClone();
        }
    }

    public abstract class PowerGroundCompPinModel : CompPinModel
    {
        [Browsable(false)]
        public TerminalModel PowerTerminal { get; set; }

        [Browsable(false)]
        public TerminalModel GroundTerminal { get; set; }
    }

    /// <summary>
    /// Holds the source values together with three maximum current criteria: overall, through the
    /// power pins and through the ground pins.
    /// </summary>
    public class BatterySourceModel : PowerGroundCompPinModel
    {
        public override DeviceType DeviceType => DeviceType.BatterySource;

        public double VoltageParameter { get; set; }

        public double ResistanceParameter { get; set; }

        public double MaxCurrentCriteria { get; set; }

        public double MaxPowerPinsCurrentCriteria { get; set; }

        public double MaxGndPinsCurrentCriteria { get; set; }
    }

    public abstract class PowerGroundLoadCompPinModel : PowerGroundCompPinModel
    {
        public double MinVoltageCriteria { get; set; }

        public double MaxVoltageCriteria { get; set; }
    }

    public class CurrentLoadModel : PowerGroundLoadCompPinModel
    {
        public override DeviceType DeviceType => DeviceType.CurrentLoad;

        public double LoadCurrentParameter { get; set; }
    }

    public class ResisterLoadModel : PowerGroundLoadCompPinModel
    {
        public override DeviceType DeviceType => DeviceType.ResisterLoad;

        public double ResistanceParameter { get; set; }
    }

    public class PassiveModel : PowerGroundCompPinModel
    {
        public override DeviceType DeviceType => DeviceType.Passive;

        public bool Enable { get; set; }

        public double Resistance { get; set; }
    }

    /// <summary>
    /// Sits between an input terminal and an output terminal rather than power and ground, so it
    /// derives from CompPinModel directly.
    /// </summary>
    public class SeriesElementModel : CompPinModel
    {
        public override DeviceType DeviceType => DeviceType.SeriesElement;

        public double VoltageParameter { get; set; }

        public double ResistanceParameter { get; set; }

        public double MaxCurrentCriteria { get; set; }

        [Browsable(false)]
        public TerminalModel InTerminal { get; set; }

        [Browsable(false)]
        public TerminalModel OutTerminal { get; set; }
    }
}
