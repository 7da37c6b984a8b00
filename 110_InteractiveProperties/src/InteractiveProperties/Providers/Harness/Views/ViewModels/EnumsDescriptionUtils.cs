/*
 * Holds fixed lookup tables that turn harness enum values, plus one bool, into localized display
 * text from Resources, along with a list of zoom steps. Every table is a static field filled in
 * once, when the class is first used, so each text is read from Resources at that moment and is
 * not read again later. A view model looks a value up by key. A key missing from a table makes the
 * Dictionary indexer throw KeyNotFoundException, so a new enum member needs its own entry here
 * before it can be shown.
 */
using System.Collections.Generic;
using InteractiveProperties.Providers.Harness.Views.Properties;
using Rt_Schematic;
using SCHInterfaces;

namespace InteractiveProperties.Providers.Harness.Views.ViewModels
{
    public static class EnumsDescriptionUtils
    {
        /// <summary>
        /// Covers four line-width sizes, from smallest to large, each paired with its own size
        /// label.
        /// </summary>
        public static readonly Dictionary<TSize, string> LineWidthDescription = new()
        {
            { TSize.eSmallestSize, Resources.SmallestText },
            { TSize.eSmallSize, Resources.SmallText },
            { TSize.eMediumSize, Resources.MediumText },
            { TSize.eLargeSize, Resources.LargeText }
        };

        /// <summary>
        /// CircleText is also used by HarnessSpliceStyleDescription, so a circle connection point
        /// and a circle splice show the same text.
        /// </summary>
        public static readonly Dictionary<THarnessLayoutConnectionPointStyle, string>
            HarnessLayoutConnectionPointStyleDescription = new()
            {
                { THarnessLayoutConnectionPointStyle.eCircle, Resources.CircleText },
                { THarnessLayoutConnectionPointStyle.eSquareConnectionPoint, Resources.SquareText },
                { THarnessLayoutConnectionPointStyle.eInsulator, Resources.InsulatorText }
            };

        /// <summary>
        /// Has one entry for each quarter turn (0, 90, 180 and 270 degrees), so a rotation is
        /// always shown as a multiple of 90.
        /// </summary>
        public static readonly Dictionary<TRotationBy90, string> RotationBy90Description = new()
        {
            { TRotationBy90.eRotate0, Resources._0DegreesText },
            { TRotationBy90.eRotate90, Resources._90DegreesText },
            { TRotationBy90.eRotate180, Resources._180DegreesText },
            { TRotationBy90.eRotate270, Resources._270DegreesText }
        };

        /// <summary>
        /// Has two entries, telling a plain shield apart from a shield drawn with a connection.
        /// </summary>
        public static readonly Dictionary<THarnessShieldStyle, string> HarnessShieldStyleDescription = new()
        {
            { THarnessShieldStyle.eShield, Resources.ShieldText },
            { THarnessShieldStyle.eShieldWithConnection, Resources.ShieldWithConnectionText }
        };

        /// <summary>
        /// Shares its circle label with the connection point style table above.
        /// </summary>
        public static readonly Dictionary<THarnessSpliceStyle, string> HarnessSpliceStyleDescription = new()
        {
            { THarnessSpliceStyle.eInline, Resources.InlineText },
            { THarnessSpliceStyle.eCircle, Resources.CircleText }
        };

        /// <summary>
        /// Maps five no-ERC marker shapes (three cross variants, a check box and a triangle) to
        /// their labels.
        /// </summary>
        public static readonly Dictionary<TNoERCSymbol, string> HarnessNoConnectStyleDescription = new()
        {
            { TNoERCSymbol.eERC_ThinCross, Resources.CrossThin },
            { TNoERCSymbol.eERC_ThickCross, Resources.CrossThick },
            { TNoERCSymbol.eERC_SmallCross, Resources.CrossSmall },
            { TNoERCSymbol.eERC_CheckBox, Resources.CheckBox },
            { TNoERCSymbol.eERC_Triangle, Resources.Triangle }
        };

        /// <summary>
        /// Has fourteen entries: six straight views (top, bottom, left, right, front, back) and
        /// eight corner views that combine top or bottom, left or right, and front or back.
        /// </summary>
        public static readonly Dictionary<TPhysicalModelViewSide, string> PhysicalModelViewSides = new()
        {
            { TPhysicalModelViewSide.eAxoTopView, Resources.PhysicalModelViewTopView },
            { TPhysicalModelViewSide.eAxoBottomView, Resources.PhysicalModelViewBottomView },
            { TPhysicalModelViewSide.eAxoLeftSide, Resources.PhysicalModelViewLeftSide },
            { TPhysicalModelViewSide.eAxoRightSide, Resources.PhysicalModelViewRightSide },
            { TPhysicalModelViewSide.eAxoFrontView, Resources.PhysicalModelViewFrontView },
            { TPhysicalModelViewSide.eAxoBackView, Resources.PhysicalModelViewBackView },
            { TPhysicalModelViewSide.eAxoTopLeftBackView, Resources.PhysicalModelViewTopLeftBackView },
            { TPhysicalModelViewSide.eAxoTopLeftFrontView, Resources.PhysicalModelViewTopLeftFrontView },
            { TPhysicalModelViewSide.eAxoTopRightBackView, Resources.PhysicalModelViewTopRightBackView },
            { TPhysicalModelViewSide.eAxoTopRightFrontView, Resources.PhysicalModelViewTopRightFrontView },
            { TPhysicalModelViewSide.eAxoBottomLeftBackView, Resources.PhysicalModelViewBottomLeftBackView },
            { TPhysicalModelViewSide.eAxoBottomLeftFrontView, Resources.PhysicalModelViewBottomLeftFrontView },
            { TPhysicalModelViewSide.eAxoBottomRightBackView, Resources.PhysicalModelViewBottomRightBackView },
            { TPhysicalModelViewSide.eAxoBottomRightFrontView, Resources.PhysicalModelViewBottomRightFrontView },
        };

        /// <summary>
        /// Keyed by the ModelType declared under Utils, covering graphical and physical models.
        /// </summary>
        public static readonly Dictionary<Utils.ModelType, string> ModelTypes = new()
        {
            { Utils.ModelType.GraphicalModel, Resources.GraphicalModel },
            { Utils.ModelType.PhysicalModel, Resources.PhysicalModel },
        };

        /// <summary>
        /// Eight zoom factors in ascending order, from 0.25 to 2 in steps of 0.25; the readonly
        /// field keeps the list reference fixed but not its contents.
        /// </summary>
        public static readonly List<double> Zooms = new() { 0.25, 0.5, 0.75, 1, 1.25, 1.5, 1.75, 2 };

        /// <summary>
        /// Both bool keys are present, so a lookup for any flag value succeeds: false shows the
        /// auto text and true shows the manual text.
        /// </summary>
        public static readonly Dictionary<bool, string> IsLengthSetManuallyDescriptions = new()
        {
            { false, Resources.AutoText },
            { true, Resources.ManualText }
        };

        /// <summary>
        /// Gives labels for three covering weave colours: black, yellow and red.
        /// </summary>
        public static readonly Dictionary<THarnessBrush, string> HarnessCoveringBrushDescription = new()
        {
            { THarnessBrush.eHarnessBrushBlackWeave, Resources.BlackWeaveText },
            { THarnessBrush.eHarnessBrushYellowWeave, Resources.YellowWeaveText },
            { THarnessBrush.eHarnessBrushRedWeave, Resources.RedWeaveText }
        };

        /// <summary>
        /// Separates lengths that are calculated, entered by hand or taken from MCAD.
        /// </summary>
        public static readonly Dictionary<THarnessWireLengthType, string> HarnessWireLengthTypeDescriptions =
            new()
            {
                {
                    THarnessWireLengthType.eHarnessWireLengthTypeCalculated, Resources.LengthTypeCalculated
                },
                { THarnessWireLengthType.eHarnessWireLengthTypeManual, Resources.LengthTypeManual },
                { THarnessWireLengthType.eHarnessWireLengthTypeMCAD, Resources.LengthTypeMCAD }
            };
    }
}
