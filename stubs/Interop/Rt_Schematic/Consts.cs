// Stand-in for the host's interop constants Rt_Schematic.Consts.
using System.Collections.Generic;

namespace Rt_Schematic
{
    public static class Consts
    {
        /// <summary>The unit suffix shown after a coordinate.</summary>
        public static readonly IReadOnlyDictionary<TUnit, string> cUnits = new Dictionary<TUnit, string>
        {
            { TUnit.eUnitMils, "mil" },
            { TUnit.eUnitMM, "mm" }
        };

        // Display names of the host's enums: the member name without its "e" prefix.
        public static readonly IReadOnlyDictionary<TArrowKind, string> cArrowKindStrings = Names<TArrowKind>();
        public static readonly IReadOnlyDictionary<TBusTextStyle, string> cBusTextStyleStrings = Names<TBusTextStyle>();
        public static readonly IReadOnlyDictionary<THarnessLengthUnit, string> cHarnessLengthUnits = Names<THarnessLengthUnit>();
        public static readonly IReadOnlyDictionary<TNoERCSymbol, string> cNoERCSymbolStrings = Names<TNoERCSymbol>();
        public static readonly IReadOnlyDictionary<TParameterType, string> cParameterTypeStrings = Names<TParameterType>();
        public static readonly IReadOnlyDictionary<TPinElectrical, string> ElectricalStrings = Names<TPinElectrical>();
        public static readonly IReadOnlyDictionary<TPinItemMode, string> PinItemModeStrings = Names<TPinItemMode>();
        public static readonly IReadOnlyDictionary<TPinTextRotationAnchor, string> cPinTextRotationAnchorStrings = Names<TPinTextRotationAnchor>();
        public static readonly IReadOnlyDictionary<TSheetSymbolType, string> cSheetSymbolTypeStrings = Names<TSheetSymbolType>();
        public static readonly IReadOnlyDictionary<TTextHorzAnchor, string> cTextHorzAnchorStrings = Names<TTextHorzAnchor>();
        public static readonly IReadOnlyDictionary<TTextVertAnchor, string> cTextVertAnchorStrings = Names<TTextVertAnchor>();
        public static readonly IReadOnlyDictionary<TUnit, string> cUnitStrings = Names<TUnit>();

        // Default sizes of new objects in each unit system (imperial: 10 units a 100 mil grid step,
        // metric: the nearest whole-millimetre value).
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultArcRadius = PerUnit(10, 10);
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultIEESymbolScale = PerUnit(4, 4);
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultRectangleCornerX = PerUnit(100, 100);
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultRectangleCornerY = PerUnit(50, 50);
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultRoundRectCornerXRadius = PerUnit(20, 20);
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultRoundRectCornerYRadius = PerUnit(20, 20);
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultPortWidth = PerUnit(40, 40);
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultSheetSymbolXSize = PerUnit(80, 80);
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultSheetSymbolYSize = PerUnit(50, 50);
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cRectangularGroupDefaultXSize = PerUnit(80, 80);
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cRectangularGroupDefaultYSize = PerUnit(50, 50);
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultElectricalGridSize_3 = PerUnit(4, 4);
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultCustomSizeX_Sheet = PerUnit(1500, 1500);
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultCustomSizeY_Sheet = PerUnit(950, 950);
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultCustomMarginWidth = PerUnit(20, 20);
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultSheetFileNamePosition = PerUnit(10, 10);
        // The row step of sheet entries, in internal coordinates (100 mil; 2.5 mm).
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultSheetEntryGridSize = PerUnit(1000000, 984252);
        // A new label has no extent until its text is measured.
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultLabelXSize = PerUnit(0, 0);
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cDefaultLabelYSize = PerUnit(0, 0);

        /// <summary>Length of a sheet entry's arrow symbol, in coordinate units, for each arrow kind.</summary>
        public static readonly IReadOnlyDictionary<TArrowKind, int> cSheetEntrySymbolWidths =
            System.Linq.Enumerable.ToDictionary(System.Linq.Enumerable.Distinct((TArrowKind[])System.Enum.GetValues(typeof(TArrowKind))), v => v, v => 200000);

        /// <summary>The power-port styles drawn as a ground symbol.</summary>
        public static readonly ISet<TPowerObjectStyle> cGroundTypeSet = new HashSet<TPowerObjectStyle>
        {
            TPowerObjectStyle.GndEarth, TPowerObjectStyle.GndPower, TPowerObjectStyle.GndSignal,
            TPowerObjectStyle.POS_GOSTGndEarth, TPowerObjectStyle.POS_GOSTGndPower,
            TPowerObjectStyle.ePowerGND, TPowerObjectStyle.ePowerGndPowerGround, TPowerObjectStyle.ePowerGndSignalGround,
            TPowerObjectStyle.ePowerSignalGround, TPowerObjectStyle.ePowerGndEarthRound,
            TPowerObjectStyle.ePowerGndEarthStandard, TPowerObjectStyle.ePowerGndEarthStealth
        };

        /// <summary>The extension of the saved default primitives of each unit system.</summary>
        public static readonly IReadOnlyDictionary<TUnitSystem, string> cDefaultPrimitivesFileExtension = new Dictionary<TUnitSystem, string>
        {
            { TUnitSystem.eUnitSystem_Englsh, ".SchDftImperial" },
            { TUnitSystem.eUnitSystem_Metric, ".SchDftMetric" }
        };

        /// <summary>Diameter of a junction for each size, in coordinate units (the painter's junction sizes).</summary>
        public static readonly IReadOnlyDictionary<TSize, int> cJunctionSizeArray = new Dictionary<TSize, int>
        {
            { TSize.eSmallest, 100000 },
            { TSize.eSmall, 200000 },
            { TSize.eMedium, 400000 },
            { TSize.eLarge, 800000 }
        };

        /// <summary>Half a junction's diameter for each size: how far a connection point reaches.</summary>
        public static readonly IReadOnlyDictionary<TSize, int> cHalfJunctionSizeArray =
            System.Linq.Enumerable.ToDictionary(cJunctionSizeArray, pair => pair.Key, pair => pair.Value / 2);

        /// <summary>How far apart two points may lie and still meet, in coordinate units, per unit system (as the connectivity tolerance).</summary>
        public static readonly IReadOnlyDictionary<TUnitSystem, int> cSchInternalTolerance = PerUnit(0, 20000);

        /// <summary>The object kinds that never join a selection: the non-graphical parts of a component.</summary>
        public static readonly ISet<TObjectId> cNonSelectableObjects = new HashSet<TObjectId>
        {
            TObjectId.eImplementationList, TObjectId.eImplementation, TObjectId.eImplementationMap, TObjectId.eMapDefiner
        };

        /// <summary>Line width of a bus for each size, in coordinate units (the painter's bus widths).</summary>
        public static readonly IReadOnlyDictionary<TSize, int> BusLineWidthArrayC = new Dictionary<TSize, int>
        {
            { TSize.eSmallest, 400000 },
            { TSize.eSmall, 600000 },
            { TSize.eMedium, 800000 },
            { TSize.eLarge, 900000 }
        };

        /// <summary>Robot-message addresses and payload: every robot, and no event data.</summary>
        public static readonly object c_BroadCast = null;
        public static readonly object c_NoEventData = null;
        public static readonly object c_FromSystem = null;

        private static IReadOnlyDictionary<TUnitSystem, int> PerUnit(int imperial, int metric)
        {
            var values = new Dictionary<TUnitSystem, int>();
            foreach (TUnitSystem unit in System.Enum.GetValues(typeof(TUnitSystem)))
            {
                values[unit] = unit == TUnitSystem.eMetric || unit == TUnitSystem.eUnitSystem_Metric || unit == TUnitSystem.tUnit_Mm ? metric : imperial;
            }
            return values;
        }

        private static IReadOnlyDictionary<T, string> Names<T>() where T : struct =>
            System.Linq.Enumerable.ToDictionary(System.Linq.Enumerable.Distinct((T[])System.Enum.GetValues(typeof(T))), v => v, v => System.Text.RegularExpressions.Regex.Replace(v.ToString(), "^e", ""));
    }
}
