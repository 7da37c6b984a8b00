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

        /// <summary>The power-port styles drawn as a ground symbol.</summary>
        public static readonly ISet<TPowerObjectStyle> cGroundTypeSet = new HashSet<TPowerObjectStyle>
        {
            TPowerObjectStyle.GndEarth, TPowerObjectStyle.GndPower, TPowerObjectStyle.GndSignal,
            TPowerObjectStyle.POS_GOSTGndEarth, TPowerObjectStyle.POS_GOSTGndPower,
            TPowerObjectStyle.ePowerGND, TPowerObjectStyle.ePowerGndPowerGround, TPowerObjectStyle.ePowerGndSignalGround,
            TPowerObjectStyle.ePowerSignalGround, TPowerObjectStyle.ePowerGndEarthRound,
            TPowerObjectStyle.ePowerGndEarthStandard, TPowerObjectStyle.ePowerGndEarthStealth
        };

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
