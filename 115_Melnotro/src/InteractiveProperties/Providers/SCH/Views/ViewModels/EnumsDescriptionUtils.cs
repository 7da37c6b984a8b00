/*
 * Maps schematic sheet, line, power-object and text-style option values to the strings shown for
 * them, with one static dictionary for each kind of option. Most labels come from Resources, but
 * sheet sizes use fixed literals, and power-object and cross-sheet-connector styles are keyed by
 * plain integers. Each dictionary is filled once by its static initializer, so the Resources
 * strings are read at that moment and never again. The readonly modifier only stops the fields
 * from being reassigned; the dictionaries themselves stay mutable and are shared by every caller.
 */
#nullable enable

using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using InteractiveProperties.Providers.SCH.Views.Properties;
using Rt_Schematic;
using System.Collections.Generic;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels
{
    /// <summary>
    /// Looking up a value that is not listed with the indexer throws KeyNotFoundException;
    /// TryGetValue returns false instead.
    /// </summary>
    public static class EnumsDescriptionUtils
    {
        /// <summary>
        /// Standard uses Resources.StandardText, the same text as dbsStandard in
        /// DocumentBorderStyleDescription, so both lists show the same word.
        /// </summary>
        public static readonly Dictionary<SchDocumentPageOptionsType, string> DocumentPageOptionsTypeDescription = new()
        {
            { SchDocumentPageOptionsType.Template, Resources.TemplateText },
            { SchDocumentPageOptionsType.Standard, Resources.StandardText },
            { SchDocumentPageOptionsType.Custom, Resources.CustomText }
        };

        public static readonly Dictionary<TSheetOrientation, string> SheetOrientationDescription = new()
        {
            { TSheetOrientation.tso_Landscape, Resources.LandscapeText },
            { TSheetOrientation.tso_Portrait, Resources.PortraitText },
        };

        public static readonly Dictionary<TUnitSystem, string> UnitSystemDescription = new()
        {
             { TUnitSystem.tUnit_Mm, Resources.MmText},
             { TUnitSystem.tUnit_Mil, Resources.MilsText }
        };

        public static readonly Dictionary<TSheetDocumentBorderStyle, string> DocumentBorderStyleDescription = new()
        {
            { TSheetDocumentBorderStyle.dbsANSI, Resources.AnsiText},
            { TSheetDocumentBorderStyle.dbsStandard, Resources.StandardText}
        };

        public static readonly Dictionary<TSheetReferenceZoneStyle, string> ReferenceZoneStyleDescription = new()
        {
            { TSheetReferenceZoneStyle.rzsBottomRight, Resources.BottomRightText},
            { TSheetReferenceZoneStyle.rzsUpperLeft, Resources.UpperLeftText}
        };

        /// <summary>
        /// Only the landscape members have entries, and their labels are literals rather than
        /// Resources strings, so "OrCAD A" reads the same in every language.
        /// </summary>
        public static readonly Dictionary<TSheetStyle, string> SheetStyleDescription = new()
        {
            { TSheetStyle.srsA4_Landscape, "A4"},
            { TSheetStyle.srsA3_Landscape, "A3"},
            { TSheetStyle.srsA2_Landscape, "A2"},
            { TSheetStyle.srsA1_Landscape, "A1"},
            { TSheetStyle.srsA0_Landscape, "A0"},
            { TSheetStyle.srsA_Landscape, "A"},
            { TSheetStyle.srsB_Landscape, "B"},
            { TSheetStyle.srsC_Landscape, "C"},
            { TSheetStyle.srsD_Landscape, "D"},
            { TSheetStyle.srsE_Landscape, "E"},
            { TSheetStyle.srsLetter_Landscape, "Letter"},
            { TSheetStyle.srsLegal_Landscape, "Legal"},
            { TSheetStyle.srsTabloid_Landscape, "Tabloid"},
            { TSheetStyle.srsOrCAD_A_Landscape, "OrCAD A"},
            { TSheetStyle.srsOrCAD_B_Landscape, "OrCAD B"},
            { TSheetStyle.srsOrCAD_C_Landscape, "OrCAD C"},
            { TSheetStyle.srsOrCAD_D_Landscape, "OrCAD D"},
            { TSheetStyle.srsOrCAD_E_Landscape, "OrCAD E"},
        };

        public static readonly Dictionary<TLineStyle, string> LineStyleDescription = new()
        {
            { TLineStyle.tsSolid, Resources.SolidText},
            { TLineStyle.tsDashed, Resources.DashedText},
            { TLineStyle.tsDotted, Resources.DottedText},
            { TLineStyle.tsDashDotted, Resources.DashDottedText},
        };

        /// <summary>
        /// Keys 0 to 6 are base symbols. Keys 7 to 10 reuse a base label prefixed with the GOST
        /// text and a space; for example, key 9 yields GOSTText + " " + EarthText. A number outside
        /// 0 to 10 has no entry.
        /// </summary>
        public static readonly Dictionary<int, string> PowerObjectStyleDescription = new()
        {
            { 0, Resources.CircleText},
            { 1, Resources.ArrowText},
            { 2, Resources.BarText},
            { 3, Resources.WaveText},
            { 4, Resources.PowerGroundText},
            { 5, Resources.SignalGroundText},
            { 6, Resources.EarthText},

            { 7, $"{Resources.GOSTText} {Resources.ArrowText}"},
            { 8, $"{Resources.GOSTText} {Resources.PowerGroundText}"},
            { 9, $"{Resources.GOSTText} {Resources.EarthText}"},
            { 10, $"{Resources.GOSTText} {Resources.BarText}"}
        };

        /// <summary>
        /// There are only two entries: 0 maps to the left text and 1 to the right text.
        /// </summary>
        public static readonly Dictionary<int, string> CrossSheetConnectorStyleDescription = new()
        {
            { 0, Resources.LeftText},
            { 1, Resources.RightText},
        };

        public static readonly Dictionary<TSize, string> LineWidthDescription = new()
        {
            { TSize.tsSmallest, Resources.SmallestText},
            { TSize.tsSmall, Resources.SmallText},
            { TSize.tsMedium, Resources.MediumText},
            { TSize.tsLarge, Resources.LargeText},
        };

        /// <summary>
        /// Each quarter-turn value maps to its degree label, from r0 to 0 degrees through r270 to
        /// 270 degrees.
        /// </summary>
        public static readonly Dictionary<TRotationBy90, string> RotationBy90Description = new()
        {
            { TRotationBy90.r0, Resources._0DegreesText},
            { TRotationBy90.r90, Resources._90DegreesText},
            { TRotationBy90.r180, Resources._180DegreesText},
            { TRotationBy90.r270, Resources._270DegreesText},
        };

        public static readonly Dictionary<TBusTextStyle, string> BusTextStyleDescription = new()
        {
            { TBusTextStyle.btsFull, Resources.BusTextStyleFullText},
            { TBusTextStyle.btsPrefix, Resources.BusTextStylePrefixText },
        };
    }
}
