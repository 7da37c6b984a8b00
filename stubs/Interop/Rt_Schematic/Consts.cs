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

        private static IReadOnlyDictionary<T, string> Names<T>() where T : struct =>
            System.Linq.Enumerable.ToDictionary((T[])System.Enum.GetValues(typeof(T)), v => v, v => System.Text.RegularExpressions.Regex.Replace(v.ToString(), "^e", ""));
    }
}
