using System.Collections.Generic;
using System.Linq;
using RT_PCB;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Compilation
{
    /// <summary>
    /// Constants of the compiled model. Names the host also holds are taken from the host's tables.
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// The flattened name given to a bus seen from a harness entry, which has no single net:
        /// the angle brackets between the two parts make it a name no net can have.
        /// </summary>
        public const string InvalidFlattenedNetName_Part1 = "Invalid";
        public const string InvalidFlattenedNetName_Part2 = "Name";

        public static IReadOnlyDictionary<TPinElectrical, string> cElectricalStrings => RT_Workspace.Consts.cElectricalStrings;

        public static IReadOnlyDictionary<TSystemParameterKind, string> cSystemParameterNames => RT_Workspace.Consts.cSystemParameterNames;

        /// <summary>Error kinds whose level the connection matrix decides rather than the error reporting options.</summary>
        public static readonly IReadOnlyCollection<TErrorKind> cErrorKindSetUseConnectionMatrix = RT_Workspace.Consts.cErrorKindSetUseConnectionMatrix;

        /// <summary>Display names of the board layers: the member name without its "eV6_" prefix.</summary>
        public static readonly IReadOnlyDictionary<TV6_Layer, string> cLayerStrings =
            ((TV6_Layer[])System.Enum.GetValues(typeof(TV6_Layer))).Distinct().ToDictionary(layer => layer, layer => layer.ToString().Replace("eV6_", string.Empty));
    }
}
