/*
 * Each method below fills one cell of a definition summary row from a single pin result. It
 * pattern-matches the result's pin model and, for regulators, whether the result is a load or a
 * source. It then returns either that terminal's pins as text through GetPinsStr or one parameter
 * value. Pin extractors return an empty string, and value extractors return null, when the device
 * has no such terminal or value, so the cell stays blank.
 */
using System.Collections.Generic;
using System.Linq;
using PDNA.DataModel;
using PDNA.DataModel.ResultDataModel;

namespace PDNAnalyzer.WPF.ViewModel.ResultTables
{
    /// <summary>
    /// What the definition summary reads of each device: a regulator's input is a load result, its output a
    /// source result, so its pins and values fall on the row of the side they belong to.
    /// </summary>
    public partial class ResultTableNetworkDetailsComponentDefinitionSummary
    {
        /// <summary>
        /// In a switch the first matching case wins. A model that matches no listed type, such as a
        /// battery, falls to the default and gives an empty In+ cell.
        /// </summary>
        private string ExtractInPlusPins(CompPinResult cpr)
        {
            switch (cpr.PinModel)
            {
                // The ?. passes a null pin list to GetPinsStr when a terminal is not set, rather
                // than throwing on it.
                case PowerGroundLoadCompPinModel load: return GetPinsStr(load.PowerTerminal?.Pins);
                case SeriesElementModel series: return GetPinsStr(series.InTerminal?.Pins);
                // Without the when guard, a linear regulator's input pins would also fill the In+
                // cell of its source row.
                case LinearVRMModel linear when cpr is LoadResult: return GetPinsStr(linear.InTerminal?.Pins);
                case SwitchedModeVRMModelBase switched when cpr is LoadResult: return GetPinsStr(switched.InPlusTerminal?.Pins);
                default: return "";
            }
        }

        private string ExtractInMinusPins(CompPinResult cpr)
        {
            switch (cpr.PinModel)
            {
                case PowerGroundLoadCompPinModel load: return GetPinsStr(load.GroundTerminal?.Pins);
                // A linear regulator has one reference terminal for both sides, so the same pins
                // show as In- on its load row and as Out- on its source row.
                case LinearVRMModel linear when cpr is LoadResult: return GetPinsStr(linear.RefTerminal?.Pins);
                case SwitchedModeVRMModelBase switched when cpr is LoadResult: return GetPinsStr(switched.InMinusTerminal?.Pins);
                default: return "";
            }
        }

        /// <summary>
        /// Series elements have no result-kind guard, so their Out+ pins are filled whatever kind
        /// of result carries them, as their In+ pins are.
        /// </summary>
        private string ExtractOutPlusPins(CompPinResult cpr)
        {
            switch (cpr.PinModel)
            {
                case BatterySourceModel battery: return GetPinsStr(battery.PowerTerminal?.Pins);
                case SeriesElementModel series: return GetPinsStr(series.OutTerminal?.Pins);
                case LinearVRMModel linear when cpr is SourceResult: return GetPinsStr(linear.OutTerminal?.Pins);
                case SwitchedModeVRMModelBase switched when cpr is SourceResult: return GetPinsStr(switched.OutPlusTerminal?.Pins);
                default: return "";
            }
        }

        private string ExtractOutMinusPins(CompPinResult cpr)
        {
            switch (cpr.PinModel)
            {
                case BatterySourceModel battery: return GetPinsStr(battery.GroundTerminal?.Pins);
                case LinearVRMModel linear when cpr is SourceResult: return GetPinsStr(linear.RefTerminal?.Pins);
                case SwitchedModeVRMModelBase switched when cpr is SourceResult: return GetPinsStr(switched.OutMinusTerminal?.Pins);
                default: return "";
            }
        }

        /// <summary>
        /// Only the sense variant of the switched regulator has sense terminals; any other model,
        /// or a load result, gives an empty cell.
        /// </summary>
        private string ExtractSPlusPins(CompPinResult cpr)
        {
            return cpr is SourceResult && cpr.PinModel is SwitchedModeSenseVRMModel sense ? GetPinsStr(sense.SensePlusTerminal?.Pins) : "";
        }

        private string ExtractSMinusPins(CompPinResult cpr)
        {
            return cpr is SourceResult && cpr.PinModel is SwitchedModeSenseVRMModel sense ? GetPinsStr(sense.SenseMinusTerminal?.Pins) : "";
        }

        /// <summary>
        /// Any source result reports its output voltage setting, not only a regulator's; a load
        /// result gives null.
        /// </summary>
        private double? ExtractVout(CompPinResult cpr)
        {
            return (cpr as SourceResult)?.GetOutputVoltageSettings();
        }

        /// <summary>
        /// Efficiency shows only when the switched regulator has it enabled; when it is disabled
        /// the cell is null, even though a parameter is stored.
        /// </summary>
        private double? ExtractEfficiency(CompPinResult cpr)
        {
            var switched = cpr.PinModel as SwitchedModeVRMModelBase;
            return cpr is SourceResult && switched != null && switched.EnableEfficiency ? switched.EfficiencyParameter : (double?)null;
        }

        /// <summary>
        /// The current a regulator takes for itself: a linear one's quiescent current, a switched one's fixed current.
        /// </summary>
        private double? ExtractBias(CompPinResult cpr)
        {
            if (!(cpr is SourceResult))
            {
                return null;
            }
            // The ?? falls through to the switched model when the pin model is not linear. When it
            // is neither, both sides are null and the cell stays empty.
            return (cpr.PinModel as LinearVRMModel)?.QuiescentCurrentParameter ?? (cpr.PinModel as SwitchedModeVRMModelBase)?.FixedCurrentParameter;
        }

        /// <summary>
        /// There is no result-kind check, so any result whose pin model is a current load gives its
        /// load current.
        /// </summary>
        private double? ExtractLoadCurrent(CompPinResult cpr)
        {
            return (cpr.PinModel as CurrentLoadModel)?.LoadCurrentParameter;
        }

        private double? ExtractIOut(CompPinResult cpr)
        {
            // This limit and the pin current limit below come from any source result and are null
            // for loads.
            return (cpr as SourceResult)?.GetMaxCurrentCriteria();
        }

        /// <summary>
        /// Only a linear regulator's source result carries a power dissipation limit.
        /// </summary>
        private double? ExtractPDMax(CompPinResult cpr)
        {
            return (cpr as LinearVRMSourceResult)?.MaxPowerDissipationCriteria;
        }

        private double? ExtractPinCurrentMax(CompPinResult cpr)
        {
            return (cpr as SourceResult)?.GetMaxPinCurrentCriteria();
        }
    }
}
