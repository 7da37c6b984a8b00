/*
 * Offsets all stored simulation voltages so that, under the chosen voltage offset setting, the
 * lowest ground pin voltage reads as zero. Refresh picks a target offset and compares it with the
 * offset already applied, held in VoltageShiftingValue. It then shifts every result collection by
 * the difference only, so repeated calls leave results unchanged and switching back to Never
 * restores the unshifted values. Nothing happens until the simulation result is ready to analyze.
 */
using PDNA.DataModel;
using PDNAnalyzer.Data.Settings;
using System;
using System.Linq;

namespace PDNAnalyzer.Source_Code.VoltageShifting
{
    public class Helper
    {
        /// <summary>
        /// Offset currently removed from every stored voltage: stored results equal the raw values
        /// minus this amount.
        /// </summary>
        public double VoltageShiftingValue { get; private set; }

        #region Simulation data
        public SimulatorManager Simulator { get; private set; }
        #endregion

        public Helper(SimulatorManager simulator)
        {
            Simulator = simulator;
            VoltageShiftingValue = 0;
        }

        public void Refresh()
        {
            if (!Simulator.SimulateResult.ReadyToAnalyze())
            {
                return;
            }

            //task for finding current value
            double shiftingValue = 0;
            // The default case keeps zero, as Never does. ExceptNegativeVoltageSource skips
            // shifting when any battery source has a negative voltage.
            switch (Simulator.Settings.Voltage.CurrentVoltageOffset)
            {
                case VoltageSettings.VoltageOffset.Never:
                    shiftingValue = 0;
                    break;
                case VoltageSettings.VoltageOffset.Always:
                    shiftingValue = FindMinVoltageInGndPins();
                    break;
                case VoltageSettings.VoltageOffset.ExceptNegativeVoltageSource:
                    if (HasNegativeSources())
                    {
                        shiftingValue = 0;
                    }
                    else
                    {
                        shiftingValue = FindMinVoltageInGndPins();
                    }
                    break;
                default:
                    break;
            }

            //shifting on difference
            double shiftingDelta = VoltageShiftingValue - shiftingValue;
            // Example: raw ground minimum 0.2 V with nothing applied gives a target of 0.2 and a
            // delta of 0 − 0.2 = −0.2, so every voltage drops by 0.2 and the ground minimum
            // becomes 0. A later switch to Never gives a delta of 0.2 − 0 = 0.2, which restores
            // the raw values. A delta smaller than 1.5e-323 in magnitude counts as no change.
            if (Math.Abs(shiftingDelta) < 1.5e-323)
            {
                return;
            }
            ApplyVoltageShifting(shiftingDelta);

            // Stored only after shifting, because FindMinVoltageInGndPins reads the old value to
            // undo the offset still present in the results.
            VoltageShiftingValue = shiftingValue;
        }

        bool HasNegativeSources()
        {
            foreach (var network in Simulator.Networks)
            {
                foreach (var pin in network.PinModels)
                {
                    // Returns at the first battery source pin, in any network, with a negative
                    // voltage parameter.
                    if (pin is BatterySourceModel && (pin as BatterySourceModel).VoltageParameter < 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        double FindMinVoltageInGndPins()
        {
            var gndNets = 
                Simulator.GetGroundNets().Select(x => x.Name);
            // The results are already lowered by VoltageShiftingValue, so adding it back gives the
            // raw minimum. Ground pins are matched by net name, and entries without a Pin are
            // skipped.
            return Simulator.SimulateResult.VirtualPinsResult.Where(
                x => x.Pin != null && gndNets.Contains(x.Pin.Net)
                ).Min(x => x.Voltage) + VoltageShiftingValue;
        }

        /// <param name="shiftingValue">V</param>
        void ApplyVoltageShifting(double shiftingValue)
        {
            // Every result set gets the same amount: the JSON result, both via lists at both layer
            // ends, pin results and virtual pin results, so they stay consistent.
            Simulator.SimulateResult.JsonResult.ShiftVoltage(Simulator, shiftingValue);
            foreach (var via in Simulator.SimulateResult.ViasResult)
            {
                via.StartLayerVoltage += shiftingValue;
                via.EndLayerVoltage += shiftingValue;
            }
            foreach (Data.CsvViaResultItem via in Simulator.SimulateResult.CsvViasResult.ViasResult)
            {
                via.StartLayerVoltage += shiftingValue;
                via.EndLayerVoltage += shiftingValue;
            }
            foreach (var pin in Simulator.SimulateResult.PinsResult)
            {
                pin.Voltage += shiftingValue;
            }
            foreach (var pin in Simulator.SimulateResult.VirtualPinsResult)
            {
                pin.Voltage += shiftingValue;
            }
        }
    }
}
