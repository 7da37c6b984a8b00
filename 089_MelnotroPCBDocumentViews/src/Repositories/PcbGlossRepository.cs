/*
 * Connects the gloss panel's view model to the PCB server's gloss-retrace routing options and
 * supplies unit handling for length text. The constructor fetches the options page once, and
 * without it every Initialize and Apply call does nothing. Initialize copies the stored options
 * into the view model and adds the four negative mode codes to the width and gap choices.
 * ApplyGlossSettings writes them all back, while each single Apply method writes one option. Panel
 * enums are translated both ways to the server's, and coordinates are converted to mm or mil text.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Melnotro.PCB.DocumentViews.Helpers;
using Melnotro.PCB.DocumentViews.Models.Gloss;
using Melnotro.PCB.DocumentViews.Properties;
using Melnotro.PCB.DocumentViews.ViewModels;
using DXP;
using RT_ClientServerInterface;
using RT_PCB;

namespace Melnotro.PCB.DocumentViews.Repositories
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class PcbGlossRepository : IValueConverter
    {
        /// <summary>
        /// May be null; GetUnits then answers imperial and ChangeUnits does nothing.
        /// </summary>
        private IPCB_Board board;

        /// <summary>
        /// Null when the server module or its system options are unavailable; each method that uses
        /// it checks for null first.
        /// </summary>
        private IPCB_RoutingOptionsPage glossRetraceOptions;

        public PcbGlossRepository(IPCB_Board board)
        {
            this.board = board;

            glossRetraceOptions = GetOptionForGlossRetrace();
        }

        private IPCB_RoutingOptionsPage GetOptionForGlossRetrace()
        {
            // The as-cast yields null if the module does not implement IPCB_ServerInterface, which
            // then leaves the options page null.
            var pcbServer = GlobalVars.Client.GetServerModuleByName("PCB") as IPCB_ServerInterface;
            var options = pcbServer?.GetState_SystemOptions();

            if (options == null)
            {
                return null;
            }

            return options.GetOptionsForGlossRetrace();
        }

        /// <summary>
        /// Writes all nine view-model settings in one pass; nothing is written without an options
        /// page.
        /// </summary>
        public void ApplyGlossSettings(IPcbGlossPanelViewModel viewModel)
        {
            if (glossRetraceOptions == null)
            {
                return;
            }

            glossRetraceOptions.SetState_AvoidPolygons(viewModel.AvoidPolygons);
            glossRetraceOptions.SetState_AvoidRooms(viewModel.AvoidRooms);
            glossRetraceOptions.SetState_DiffPairGapToUse(viewModel.DiffPairGap);
            glossRetraceOptions.SetState_WidthToUse(viewModel.Width);
            // Effort and hugging style go through the translation helpers below; the other seven
            // values are written as they are.
            glossRetraceOptions.SetState_GlossEffort(GetGlossEffortInternal(viewModel.Effort));
            glossRetraceOptions.SetState_HuggingStyle(GetHuggingStyleInternal(viewModel.HuggingStyle));
            glossRetraceOptions.SetState_MinimumArcSize(viewModel.MinArcRatio);
            glossRetraceOptions.SetState_PadEntryStability(viewModel.PadEntryStability);
            glossRetraceOptions.SetState_MiterSize(viewModel.MiterRatio);
        }

        public void PreferredMiterSize(double value)
        {
            // Each single-setting method uses ?. so a missing options page makes it a no-op.
            glossRetraceOptions?.SetState_MiterSize(value);
        }

        public void ApplyPadEntryStability(int value)
        {
            glossRetraceOptions?.SetState_PadEntryStability(value);
        }

        public void ApplyMinimumArcSize(double value)
        {
            glossRetraceOptions?.SetState_MinimumArcSize(value);
        }

        public void ApplyHuggingStyle(HuggingStyle value)
        {
            glossRetraceOptions?.SetState_HuggingStyle(GetHuggingStyleInternal(value));
        }

        public void ApplyGlossEffort(GlossEffortType value)
        {
            glossRetraceOptions?.SetState_GlossEffort(GetGlossEffortInternal(value));
        }

        public void ApplyWidthToUse(int value)
        {
            glossRetraceOptions?.SetState_WidthToUse(value);
        }

        public void ApplyDiffPairGapToUse(int value)
        {
            glossRetraceOptions?.SetState_DiffPairGapToUse(value);
        }

        public void ApplyAvoidRooms(bool value)
        {
            glossRetraceOptions?.SetState_AvoidRooms(value);
        }

        public void ApplyAvoidPolygons(bool value)
        {
            glossRetraceOptions?.SetState_AvoidPolygons(value);
        }

        public void Initialize(IPcbGlossPanelViewModel viewModel)
        {
            if (glossRetraceOptions == null)
            {
                return;
            }

            // Loads the current values before adding the mode choices; the keys -4, -1, -3 and -2
            // match the codes GlossLengthValueConverter shows as labels.
            InitializeProperties(viewModel);

            viewModel.AvailableWidthValues.Add(-4, Resources.PCBGlossPanel_LengthCurrent);
            viewModel.AvailableWidthValues.Add(-1, Resources.PCBGlossPanel_LengthMin);
            viewModel.AvailableWidthValues.Add(-3, Resources.PCBGlossPanel_LengthMax);
            viewModel.AvailableWidthValues.Add(-2, Resources.PCBGlossPanel_LengthPreferred);

            viewModel.AvailableDiffPairGapValues.Add(-4, Resources.PCBGlossPanel_LengthCurrent);
            viewModel.AvailableDiffPairGapValues.Add(-1, Resources.PCBGlossPanel_LengthMin);
            viewModel.AvailableDiffPairGapValues.Add(-3, Resources.PCBGlossPanel_LengthMax);
            viewModel.AvailableDiffPairGapValues.Add(-2, Resources.PCBGlossPanel_LengthPreferred);
        }

        public void InitializeProperties(IPcbGlossPanelViewModel viewModel)
        {
            if (glossRetraceOptions == null)
            {
                return;
            }

            viewModel.AvoidPolygons = glossRetraceOptions.GetState_AvoidPolygons();
            viewModel.AvoidRooms = glossRetraceOptions.GetState_AvoidRooms();
            viewModel.DiffPairGap = glossRetraceOptions.GetState_DiffPairGapToUse();
            viewModel.Width = glossRetraceOptions.GetState_WidthToUse();
            // The reverse translations fold server values other than those named into None and
            // Degrees.
            viewModel.Effort = GetGlossEffort(glossRetraceOptions.GetState_GlossEffort());
            viewModel.HuggingStyle = GetHuggingStyle(glossRetraceOptions.GetState_HuggingStyle());
            viewModel.MinArcRatio = glossRetraceOptions.GetState_MinimumArcSize();
            viewModel.PadEntryStability = glossRetraceOptions.GetState_PadEntryStability();
            viewModel.MiterRatio = glossRetraceOptions.GetState_MiterSize();
        }

        private THuggingStyle GetHuggingStyleInternal(HuggingStyle huggingStyle)
        {
            // Any style other than Mixed or Rounded, Degrees included, maps to eHuggingDegrees.
            switch (huggingStyle)
            {
                case HuggingStyle.Mixed:
                    return THuggingStyle.eHuggingMixed;
                case HuggingStyle.Rounded:
                    return THuggingStyle.eHuggingRounded;
                default:
                    return THuggingStyle.eHuggingDegrees;
            }
        }

        private TGlossEffort GetGlossEffortInternal(GlossEffortType effort)
        {
            // Any effort other than Weak or Strong maps to eGlossEffort_NoGloss, which
            // GetGlossEffort maps back to None.
            switch (effort)
            {
                case GlossEffortType.Weak:
                    return TGlossEffort.eGlossEffort_Weak;
                case GlossEffortType.Strong:
                    return TGlossEffort.eGlossEffort_Strong;
                default:
                    return TGlossEffort.eGlossEffort_NoGloss;
            }
        }

        private GlossEffortType GetGlossEffort(TGlossEffort internalEffort)
        {
            switch (internalEffort)
            {
                case TGlossEffort.eGlossEffort_Weak:
                    return GlossEffortType.Weak;
                case TGlossEffort.eGlossEffort_Strong:
                    return GlossEffortType.Strong;
                default:
                    return GlossEffortType.None;
            }
        }

        private HuggingStyle GetHuggingStyle(THuggingStyle internalStyle)
        {
            switch (internalStyle)
            {
                case THuggingStyle.eHuggingMixed:
                    return HuggingStyle.Mixed;
                case THuggingStyle.eHuggingRounded:
                    return HuggingStyle.Rounded;
                default:
                    return HuggingStyle.Degrees;
            }
        }

        public string Convert(int value, TUnit units)
        {
            // The int is widened to a nullable long only to suit InternalToMeasurementSystem; it
            // is never null here, so .Value below cannot fail.
            long? longValue = System.Convert.ToInt64(value);


            int precision = units == TUnit.eMetric ? Precision.MMDigits : Precision.MilDigits;

            // With 3 digits, 10000 in metric gives 0.0254, rounded to 0.025 and printed "0.025mm";
            // in imperial it gives 1, printed "1mil".
            decimal convertedVal = Math.Round(InternalToMeasurementSystem(longValue, units).Value, precision);
            return convertedVal.ToString(
                units == TUnit.eMetric ? Precision.MMDecimalFormat : Precision.MilDecimalFormat,
                CultureInfo.InvariantCulture) + GetMeasurementUnitName(units);
        }

        private decimal? InternalToMeasurementSystem(long? value, TUnit units)
        {
            // Here the input is taken as ten-thousandths of a mil: imperial divides by 10000,
            // metric also multiplies by 0.0254 mm per mil, and decimal arithmetic keeps both
            // factors exact.
            if (value == null)
                return null;

            switch (units)
            {
                case TUnit.eMetric:
                    return (decimal)value.Value * 0.0254m / 10000;
                case TUnit.eImperial:
                    return (decimal)value.Value / 10000;
                default:
                    throw new Exception("Unknown unit value");
            }
        }


        /// <summary>
        /// Gives the suffix that LengthValueConverter and Convert append directly after the number,
        /// with no space; any other unit throws.
        /// </summary>
        public string GetMeasurementUnitName(TUnit argUnit)
        {
            switch (argUnit)
            {
                case TUnit.eMetric:
                    return "mm";
                case TUnit.eImperial:
                    return "mil";
            }
            throw new Exception("Unknown unit: " + argUnit);
        }

        public TUnit GetUnits()
        {
            // Without a board the display unit is taken as imperial.
            return board?.GetState_DisplayUnit() ?? TUnit.eImperial;
        }


        /// <summary>
        /// The four coordinate conversions delegate to EDP.Utils and serve LengthValueConverter,
        /// apart from the decimal arithmetic used by Convert above.
        /// </summary>
        public double CoordToMMs(int value)
        {
            return EDP.Utils.CoordToMMs(value);
        }

        public double CoordToMils(int value)
        {
            return EDP.Utils.CoordToMils(value);
        }

        public int MMsToCoord(double value)
        {
            return EDP.Utils.MMsToCoord(value);
        }

        public int MilsToCoord(double value)
        {
            return EDP.Utils.MilsToCoord(value);
        }

        public void ChangeUnits()
        {
            if (board == null)
            {
                return;
            }

            // Toggles the board's display unit: imperial becomes metric and any other unit becomes
            // imperial.
            TUnit units = GetUnits() == TUnit.eImperial ? TUnit.eMetric : TUnit.eImperial;
            board.SetState_DisplayUnit(units);
        }
    }
}
