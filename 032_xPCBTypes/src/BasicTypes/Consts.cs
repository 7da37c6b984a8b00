/*
 * Holds the numeric limits, layout sizes in mils, digital-wave drawing offsets, function-name
 * tokens and lookup tables for chart, plot and wave display, all as constants or static read-only
 * members of one class. Layout sizes are in mils, and with cOnePixel_Mils at 10 a pixel width
 * converts by multiplying by ten, as the 15-pixel selection marker becomes 150 mils. The read-only
 * dictionaries map TPrimitiveId, TDeltaType and TVariableType values to display text. The
 * TViewablePrimitiveId arrays group viewable primitives by the mouse actions or editing they
 * appear under. The static members are built by the type initializer, so a duplicate dictionary
 * key throws the first time the class is used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable UnusedMember.Global

namespace BasicTypes
{
    /// <summary>
    /// Const members are copied into calling assemblies at compile time, so a changed value reaches
    /// other assemblies only after they are rebuilt; the static readonly tables are read at run
    /// time instead.
    /// </summary>
    public class Consts
    {
        public const int cDefaultFilteredWavesBlend = 80; // 0 to 100
        /// <summary>
        /// Two cursors, matching the two identifiers c_PrimaryCursorId 'A' and c_SecondaryCursorId
        /// 'B' and the A/B wording of the delta labels.
        /// </summary>
        public const int cCursorCount = 2;
        public const int c_DesignationCount = 8;
        public const int c_HistSize = 150;
        /// <summary>
        /// 128 is 2 to the 7th; a replacement must also be a power of two, for example 256 but not
        /// 200.
        /// </summary>
        public const int c_DefaultFFTSize = 128; // must be a power of 2

        /// <summary>
        /// The minimum starts at a large positive value and the maximum at a large negative one, so
        /// in a min/max scan any sample below 1e20 lowers the minimum and any above -1e20 raises
        /// the maximum. If no samples are seen, the minimum stays greater than the maximum.
        /// </summary>
        public const double cMinValInit = 1e20;
        public const double cMaxValInit = -1e20;

        public const double cOneTenthSecond = 1.1574e-06;
        /// <summary>
        /// These bounds are close to the 32-bit float limits: float.Epsilon is about 1.4e-45 and
        /// float.MaxValue about 3.4e38. Here they are stored as double.
        /// </summary>
        public const double cSmallestDataValue = 1.5e-45;
        public const double cLargestDataValue = 3.4e+38;

        public const double cYoffsetZeroRatio = 0.00001;

        /// <summary>
        /// Division sizes are bounded to 1e-24 .. 1e51; both bounds are positive, so a zero or
        /// negative division size falls outside the range.
        /// </summary>
        public const double cMaxDivSize = 1e51;
        public const double cMinDivSize = 1e-24;

        /// <summary>
        /// The offset range is symmetric about zero, from -1e15 to 1e15.
        /// </summary>
        public const double cMaxOffset = 1e15;
        public const double cMinOffset = -1e15;

        /// <summary>
        /// The default precision equals the minimum, so it sits at the low end of the 3..9 range.
        /// </summary>
        public const int cDefaultPrecision = 3;
        public const int cMinPrecision = 3;
        public const int cMaxPrecision = 9;

        public const double cRescaleMargin = 0.001;

        /// <summary>
        /// Both defaults of 8 lie inside the 4..12 range set by cMinimumDivisions and
        /// cMaximumDivisions.
        /// </summary>
        public const int cDefaultXDivisions = 8;
        public const int cDefaultYDivisions = 8;
        public const int cMinimumDivisions = 4;
        public const int cMaximumDivisions = 12;

        // * * * * * * * * * * * * * * * * * * * Graphical Objects * * * * * * * * * * * * * * * * * *

        // positional & field parameters (units: Mils):
        public const int cOnePixel_Mils = 10;
        public const int cSymbolRadius_Mils = 42;
        /// <summary>
        /// Twice the 42-mil symbol radius is 84 mils, so this width leaves 30 mils beyond the
        /// symbol's diameter.
        /// </summary>
        public const int cSymbolFieldWidth_Mils = 114; // double the symbol radius plus a little bit
        public const int cScrollArrowMargin_Mils = 30;
        public const int cScrollArrowWidth_Mils = 110;
        public const int cScrollArrowHeight_Mils = 180;
        public const int cWaveLegendMargin_Mils = 32;

        public const int cSelectionMarkerWidth_Pixels = 15;
        /// <summary>
        /// Equals cSelectionMarkerWidth_Pixels times cOnePixel_Mils (15 × 10 = 150), so the pixel
        /// and mil values must be changed together.
        /// </summary>
        public const int cSelectionMarkerWidth_Mils = 150;

        public const int cSmallMargin_Mils = 60;
        public const int cFieldMargin_Mils = 100;

        public const int cRightMargin_Mils = 310;
        public const int cTopMargin_Mils = 100;
        public const int cBottomMargin_Mils = 100;

        public const int cStandardPlotTopMargin_Mils = 100;

        public const int cCellularTopMargin_Mils = 365;
        public const int cCellularXLegendHeight_Mils = 155;
        public const int cCellularLeftMargin_Mils = 830;
        /// <summary>
        /// At 500 mils this is smaller than the 830-mil cellular left margin above it.
        /// </summary>
        public const int cMinCellularLeftMargin_Mils = 500;
        public const int cCellularRightMargin_Mils = 625;
        public const int cCellMargin_Mils = 21;

        public const int cTableTopMargin_Mils = 105;
        public const int cTableLeftMargin_Mils = 105;
        public const int cTableRowHeight_Mils = 210;
        public const int cCursorTabWidth_Mils = 105;
        public const int cCursorTabHeight_Mils = 155;

        public const int cWaveLabelHeight_Mils = 160;
        /// <summary>
        /// The 135-mil text fits inside the 160-mil label height, leaving 25 mils.
        /// </summary>
        public const int cWaveLabelTextHeight_Mils = 135;
        public const int cWaveLabelMaxWidth_Mils = 1250;

        /// <summary>
        /// The 520-mil default cell height is above the 310-mil minimum on the next line.
        /// </summary>
        public const int cDefaultCellHeight_Mils = 520;
        public const int cMinimumCellHeight_Mils = 310;
        public const int cSmallGrid_Mils = 625;

        /// <summary>
        /// Each major division has 5 minor divisions, and the 80-mil minor length is shorter than
        /// the 120-mil major length.
        /// </summary>
        public const int cMinorDivisions = 5;
        public const int cMinorDivisionLength_Mils = 80;
        public const int cMajorDivisionLength_Mils = 120;

        // line/pen widths in Mils:
        public const int cStandardPenWidth_Mils = 10;
        /// <summary>
        /// With one pixel at 10 mils, the standard pen is one pixel wide and the bold pen two.
        /// </summary>
        public const int cBoldPenWidth_Mils = 20;

        // delta measurements
        public const int cMaxCursorDisplayColumns = 3;
        public const int cCursorDisplayMargin = 75;

        // Digital Band
        public const int cWaveNumberUnknown = -1;
        /// <summary>
        /// The digital offsets below are measured from this 50-mil margin inside the 250-mil field,
        /// so the one level at 50 + 200 = 250 mils reaches the field height.
        /// </summary>
        public const int cDigitalWaveMargin = 50;
        public const int cDigitalWaveFieldHeight = 250;
        /// <summary>
        /// 0.5 lies halfway between the zero and one values. This matches the undefined band, whose
        /// midpoint (50 + 150) / 2 = 100 is half of the 200-mil one offset.
        /// </summary>
        public const double cDigitalUndefined = 0.5;

        public const int cDigitalOneOffset = 200; //actual value from bottom is 50+200=250
        public const int cDigitalZeroOffset = 0; // for clarity, but this should always be zero, otherwise need more logic to determine relationship between this and cDigitalOneOffset
        /// <summary>
        /// The undefined band runs from 50 to 150 mils above the zero offset. 150 - 50 = 100 equals
        /// cDigitalUndefinedHeight, so these three values must stay consistent.
        /// </summary>
        public const int
            cDigitalUndefinedLowOffset =
                50;

        public const int cDigitalUndefinedHighOffset =
            150;
        public const int cDigitalUndefinedHeight = 100; // height of the X's bounding box

        /// <summary>
        /// Single-character text forms of the undefined, one and zero digital states.
        /// </summary>
        public const char cDigitalUndefinedTextValue = 'X';
        public const char cDigitalOneTextValue = '1';
        public const char cDigitalZeroTextValue = '0';
        // * * * * * * * * * * * * * * * * * * End of General Graphical Objects * * * * * * * * * * * * * * * * * *

        public const int cOrderCount = 26;
        public const int cStepCount = 9;

        public const int c_ColorCount = 15;

        // * * * * * * * * * * * * * * * * * * * *      General FUNCTIONS/OPERATIONS     * * * * * * * * * * * * * * * * * *

        // Single Input 



        public const string
            cSimpleMagnitudeFunction =
                "MAG";
        public const string
            cMagnitudeFunction =
                "dB";
        /// <summary>
        /// Holds the same "dB" text as cMagnitudeFunction, so comparing a function name against
        /// either constant gives the same result.
        /// </summary>
        public const string
            cOldMagnitudeFunction =
                "dB";
        public const string cRealFunction = "REAL"; // real component, only applied to Complex values;
        public const string cImagFunction = "IMAG"; // imaginary component, only applied to Complex values
        public const string cPhaseFunction = "PHASE";
        public const string cRadiansFunction = "RAD";
        public const string cDelayFunction = "DELAY";

        /// <summary>
        /// ChartTitle is the first TViewablePrimitiveId member after the unused
        /// eViewablePrimitive_None, with underlying byte value 1.
        /// </summary>
        public const TViewablePrimitiveId cFirstViewableprimitive = TViewablePrimitiveId.eViewablePrimitive_ChartTitle;



        // * * * * * * * * * * * * * * * * * * *  RESULT LEGEND STUFF * * * * * * * * * * * * * * * * * * * * * * * * 
        public static readonly IReadOnlyDictionary<TDeltaType, string>
            cDeltaTypeStrings = new ReadOnlyDictionary<TDeltaType, string>(
                new Dictionary<TDeltaType, string>
                {
                    {TDeltaType.eDeltaType_b_minus_a, "B - A"},
                    {TDeltaType.eDeltaType_minimum_a_to_b, "Minimum  A . . B"},
                    {TDeltaType.eDeltaType_maximum_a_to_b, "Maximum  A . . B"},
                    {TDeltaType.eDeltaType_average_a_to_b, "Average  A . . B"},
                    {TDeltaType.eDeltaType_ac_rms_a_to_b, "AC RMS  A . . B"},
                    {TDeltaType.eDeltaType_rms_a_to_b, "RMS  A . . B"},
                    {TDeltaType.eDeltaType_frequency_a_to_b, "Frequency  A . . B"}
                });

        /// <summary>
        /// The Dictionary is wrapped in ReadOnlyDictionary, so callers can only look entries up.
        /// The indexer throws KeyNotFoundException for a TPrimitiveId with no entry, and
        /// TryGetValue avoids that.
        /// </summary>
        public static readonly IReadOnlyDictionary<TPrimitiveId, string>
            cStringsForPrimitives = new ReadOnlyDictionary<TPrimitiveId, string>(
                new Dictionary<TPrimitiveId, string>
                {
                    {TPrimitiveId.ePrimitive_None, "None"},
                    {TPrimitiveId.ePrimitive_Wave, "Wave"},
                    {TPrimitiveId.ePrimitive_XAxis, "X-Axis"},
                    {TPrimitiveId.ePrimitive_YAxis, "Y-Axis"},
                    {TPrimitiveId.ePrimitive_Plot, "Plot"},
                    {TPrimitiveId.ePrimitive_Chart, "Chart"},
                    {TPrimitiveId.ePrimitive_WaveLegend, "Wave Legend"},
                    {TPrimitiveId.ePrimitive_WaveLabel, "Wave Label"},
                    {TPrimitiveId.ePrimitive_ScrollArrow, "Scroll Arrow"},
                    {TPrimitiveId.ePrimitive_SelectionButton, "Selection Button"},
                    {TPrimitiveId.ePrimitive_ChartTitle, "ChartTitle"},
                    {TPrimitiveId.ePrimitive_PlotTitle, "Plot Title"},
                    {TPrimitiveId.ePrimitive_GridArea, "Grid Area"},
                    {TPrimitiveId.ePrimitive_GridLines, "Grid Lines"},
                    {TPrimitiveId.ePrimitive_MeasurementCursor, "Measurement Cursor"},
                    {TPrimitiveId.ePrimitive_MeasurementCursorData, "Measurement Cursor Data"}
                });

        // * * * * * * * * * * * * * * * * * * * *    END RESULT LEGEND STUFF    * * * * * * * * * * * * * * * * *

        public const char c_PrimaryCursorId = 'A';
        /// <summary>
        /// These two identifiers correspond to the two cursors counted by cCursorCount and to the A
        /// and B in the cDeltaTypeStrings labels.
        /// </summary>
        public const char c_SecondaryCursorId = 'B';

        /// <summary>
        /// Each of these arrays is a membership list, and a primitive can appear in several.
        /// eViewablePrimitive_TableWave is in every list except cZoomAtCursorPrimitives, while the
        /// chart and plot titles appear only in cDblClickablePrimitives.
        /// </summary>
        public static readonly TViewablePrimitiveId[] cRightClickablePrimitives = {
            TViewablePrimitiveId.eViewablePrimitive_WaveLabel,
            TViewablePrimitiveId.eViewablePrimitive_StandardChart,
            TViewablePrimitiveId.eViewablePrimitive_StandardPlot,
            TViewablePrimitiveId.eViewablePrimitive_SelectionButton,
            TViewablePrimitiveId.eViewablePrimitive_StandardMeasurementCursor,
            TViewablePrimitiveId.eViewablePrimitive_StandardXAxis,
            TViewablePrimitiveId.eViewablePrimitive_StandardYAxis,
            TViewablePrimitiveId.eViewablePrimitive_CellularChart,
            TViewablePrimitiveId.eViewablePrimitive_CellularPlot,
            TViewablePrimitiveId.eViewablePrimitive_CellularMeasurementCursor,
            TViewablePrimitiveId.eViewablePrimitive_TableChart,
            TViewablePrimitiveId.eViewablePrimitive_TableWave
        };


        /// <summary>
        /// Compared with the right-click list, this one adds the scroll arrow and leaves out
        /// StandardChart, CellularChart and StandardXAxis.
        /// </summary>
        public static readonly TViewablePrimitiveId[]
            cLeftClickablePrimitives = {
                TViewablePrimitiveId.eViewablePrimitive_WaveLabel,
                TViewablePrimitiveId.eViewablePrimitive_ScrollArrow,
                TViewablePrimitiveId.eViewablePrimitive_SelectionButton,
                TViewablePrimitiveId.eViewablePrimitive_StandardPlot,
                TViewablePrimitiveId.eViewablePrimitive_StandardMeasurementCursor,
                TViewablePrimitiveId.eViewablePrimitive_StandardYAxis,
                TViewablePrimitiveId.eViewablePrimitive_CellularPlot,
                TViewablePrimitiveId.eViewablePrimitive_CellularMeasurementCursor,
                TViewablePrimitiveId.eViewablePrimitive_TableChart,
                TViewablePrimitiveId.eViewablePrimitive_TableWave
            };

        /// <summary>
        /// This is the only list with the chart and plot titles, and it has no selection button or
        /// measurement cursor entries.
        /// </summary>
        public static readonly TViewablePrimitiveId[]
            cDblClickablePrimitives = {
                TViewablePrimitiveId.eViewablePrimitive_ChartTitle,
                TViewablePrimitiveId.eViewablePrimitive_PlotTitle,
                TViewablePrimitiveId.eViewablePrimitive_WaveLabel,
                TViewablePrimitiveId.eViewablePrimitive_ScrollArrow,
                TViewablePrimitiveId.eViewablePrimitive_StandardPlot,
                TViewablePrimitiveId.eViewablePrimitive_StandardXAxis,
                TViewablePrimitiveId.eViewablePrimitive_StandardYAxis,
                TViewablePrimitiveId.eViewablePrimitive_CellularPlot,
                TViewablePrimitiveId.eViewablePrimitive_TableChart,
                TViewablePrimitiveId.eViewablePrimitive_TableWave
            };


        /// <summary>
        /// Includes the standard and cellular grid areas, which are in none of the click lists, but
        /// no axes or titles.
        /// </summary>
        public static readonly TViewablePrimitiveId[]
            cGraphicallyEditablePrimitives = {
                TViewablePrimitiveId.eViewablePrimitive_WaveLabel, //also moves the back reference for this wave
                TViewablePrimitiveId.eViewablePrimitive_SelectionButton,
                TViewablePrimitiveId.eViewablePrimitive_StandardPlot,
                TViewablePrimitiveId.eViewablePrimitive_StandardMeasurementCursor,
                TViewablePrimitiveId.eViewablePrimitive_StandardGridArea,
                TViewablePrimitiveId.eViewablePrimitive_CellularPlot,
                TViewablePrimitiveId.eViewablePrimitive_CellularMeasurementCursor,
                TViewablePrimitiveId.eViewablePrimitive_CellularGridArea,
                TViewablePrimitiveId.eViewablePrimitive_TableWave
            };


        /// <summary>
        /// Lists the cellular plot itself but, for the standard layout, only its grid area rather
        /// than the plot.
        /// </summary>
        public static readonly TViewablePrimitiveId[]
            cMouseEventPrimitives = {
                TViewablePrimitiveId.eViewablePrimitive_WaveLabel,
                TViewablePrimitiveId.eViewablePrimitive_ScrollArrow,
                TViewablePrimitiveId.eViewablePrimitive_StandardGridArea,
                TViewablePrimitiveId.eViewablePrimitive_CellularPlot,
                TViewablePrimitiveId.eViewablePrimitive_CellularGridArea,
                TViewablePrimitiveId.eViewablePrimitive_TableWave
            };

        // support functions may be applied to either cell (the active one which is under the mouse pointer).
        public static readonly TViewablePrimitiveId[]
            cZoomAtCursorPrimitives = {TViewablePrimitiveId.eViewablePrimitive_StandardPlot,
                TViewablePrimitiveId.eViewablePrimitive_CellularPlot};

        // wave types
        public static readonly IReadOnlyDictionary<TVariableType, string> cVariableTypeStrings
            = new ReadOnlyDictionary<TVariableType, string>(
                new Dictionary<TVariableType, string>
                {
                    {TVariableType.eVariableType_General, "General"},
                    {TVariableType.eVariableType_Digital, "Digital"}
                });

    } // end of class Consts
}
