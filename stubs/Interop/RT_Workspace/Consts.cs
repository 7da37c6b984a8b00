// Stand-in for the host's interop constants RT_Workspace.Consts.
using System.Collections.Generic;
using System.Linq;

namespace RT_Workspace
{
    public static class Consts
    {
        /// <summary>Display names of the component kinds: the member name without its "e" prefix.</summary>
        public static readonly IReadOnlyDictionary<TComponentKind, string> cComponentKinds =
            ((TComponentKind[])System.Enum.GetValues(typeof(TComponentKind))).Distinct().ToDictionary(k => k, k => Name(k).TrimStart('e'));

        /// <summary>How each kind of library identifier is written in project files.</summary>
        public static readonly IReadOnlyDictionary<RT_Library.TLibIdentifierKind, string> cLibIdentifierKindStrings = new Dictionary<RT_Library.TLibIdentifierKind, string>
        {
            { RT_Library.TLibIdentifierKind.eLibIdentifierKindAny, "Any" },
            { RT_Library.TLibIdentifierKind.eLibIdentifierKindIntLibMan, "IntLibMan" },
            { RT_Library.TLibIdentifierKind.eLibIdentifierKindPath, "Path" }
        };

        /// <summary>Names of the system parameters of a document or project: the member name without its kind prefix.</summary>
        public static readonly IReadOnlyDictionary<TSystemParameterKind, string> cSystemParameterNames =
            ((TSystemParameterKind[])System.Enum.GetValues(typeof(TSystemParameterKind))).ToDictionary(k => k,
                k => System.Text.RegularExpressions.Regex.Replace(k.ToString(), "^(eSystemParameter_|sk|e)", ""));

        /// <summary>How each pin electrical type is shown.</summary>
        public static readonly IReadOnlyDictionary<Rt_Schematic.TPinElectrical, string> cElectricalStrings = new Dictionary<Rt_Schematic.TPinElectrical, string>
        {
            { Rt_Schematic.TPinElectrical.eElectricInput, "Input" },
            { Rt_Schematic.TPinElectrical.eElectricIO, "I/O" },
            { Rt_Schematic.TPinElectrical.eElectricOutput, "Output" },
            { Rt_Schematic.TPinElectrical.eElectricOpenCollector, "Open Collector" },
            { Rt_Schematic.TPinElectrical.eElectricPassive, "Passive" },
            { Rt_Schematic.TPinElectrical.eElectricHiZ, "HiZ" },
            { Rt_Schematic.TPinElectrical.eElectricOpenEmitter, "Open Emitter" },
            { Rt_Schematic.TPinElectrical.eElectricPower, "Power" }
        };

        /// <summary>Error kinds whose level the connection matrix decides rather than the error reporting options.</summary>
        public static readonly TErrorKind[] cErrorKindSetUseConnectionMatrix =
        {
            TErrorKind.UnconnectedLine, TErrorKind.DIFFERENT_CONNECTIONS_ON_NET, TErrorKind.MULTIPLE_CONNECTIONS_ON_NET
        };

        /// <summary>Connection codes of pins, of ports and of sheet entries.</summary>
        public static readonly ISet<TConnectionCode> cConnectionCodes_Pin = new HashSet<TConnectionCode>
        {
            TConnectionCode.eConn_PinBidirectional, TConnectionCode.eConn_PinHiZ, TConnectionCode.eConn_PinIn, TConnectionCode.eConn_PinOpenCollector,
            TConnectionCode.eConn_PinOpenEmitter, TConnectionCode.eConn_PinOut, TConnectionCode.eConn_PinPassive, TConnectionCode.eConn_PinPower
        };
        public static readonly ISet<TConnectionCode> cConnectionCodes_Port = new HashSet<TConnectionCode>
        {
            TConnectionCode.eConn_PortBidirectional, TConnectionCode.eConn_PortIn, TConnectionCode.eConn_PortOut, TConnectionCode.DX_UnspecifiedPort
        };
        public static readonly ISet<TConnectionCode> cConnectionCodes_SheetEntry = new HashSet<TConnectionCode>
        {
            TConnectionCode.eConn_SheetEntryBidirectional, TConnectionCode.eConn_SheetEntryIn, TConnectionCode.eConn_SheetEntryOut, TConnectionCode.DX_UnspecifiedSheetEntry
        };

        /// <summary>How each connection code is shown: "eConn_PinOpenCollector" reads "Pin Open Collector".</summary>
        public static readonly IReadOnlyDictionary<TConnectionCode, string> cConnectionCodeStrings =
            ((TConnectionCode[])System.Enum.GetValues(typeof(TConnectionCode))).Distinct().ToDictionary(c => c, c => Words(Name(c)));

        /// <summary>How each error kind is shown: the member name as words.</summary>
        public static readonly IReadOnlyDictionary<TErrorKind, string> cErrorKindStrings =
            ((TErrorKind[])System.Enum.GetValues(typeof(TErrorKind))).Distinct().ToDictionary(k => k, k => Words(Name(k)));

        /// <summary>How each parameter kind is shown: the member name without its prefix.</summary>
        public static readonly IReadOnlyDictionary<TParameterKind, string> cParameterKindStrings =
            ((TParameterKind[])System.Enum.GetValues(typeof(TParameterKind))).ToDictionary(k => k, k => k.ToString().Replace("eParameterKind_", ""));

        /// <summary>How each kind of bus range is shown.</summary>
        public static readonly IReadOnlyDictionary<Rt_Util.TBusKind, string> cBusKindStrings = new Dictionary<Rt_Util.TBusKind, string>
        {
            { Rt_Util.TBusKind.btLow, "Numeric (low to high)" },
            { Rt_Util.TBusKind.btHigh, "Numeric (high to low)" },
            { Rt_Util.TBusKind.btGeneric, "Generic" }
        };

        // The first name declared for a value: ToString may give an alias.
        private static string Name<T>(T value) where T : struct =>
            typeof(T).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).First(field => field.GetValue(null).Equals(value)).Name;

        // A member name as words: the prefix up to the first '_' or capital goes, capitals start new words.
        private static string Words(string name) =>
            System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(name, "^[a-z]+[A-Za-z]*_|^[a-z]+(?=[A-Z])", ""), "(?<=[a-z])(?=[A-Z])", " ").Replace('_', ' ').Trim();
    }
}
