// Stand-in for the host's interop constants RT_Workspace.Consts.
using System.Collections.Generic;
using System.Linq;

namespace RT_Workspace
{
    public static class Consts
    {
        /// <summary>Display names of the component kinds: the member name without its "e" prefix.</summary>
        public static readonly IReadOnlyDictionary<TComponentKind, string> cComponentKinds =
            ((TComponentKind[])System.Enum.GetValues(typeof(TComponentKind))).ToDictionary(k => k, k => k.ToString().TrimStart('e'));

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
    }
}
