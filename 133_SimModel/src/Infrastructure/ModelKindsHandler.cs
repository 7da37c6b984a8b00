/*
 * A fixed catalogue of simulation model kinds. Each kind pairs a display name with the legacy kind
 * and sub-kind pair it is stored under, its SPICE prefix letter, the model types that select it,
 * its pin names, a netlist template and default element parameters. Lookups search the list by
 * name, by legacy pair or by model type, always ignoring case, and return the first match or null.
 * Callers also depend on the list order, because SimImplementationEditor uses a kind's position as
 * its SpiceType.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SimModel.Infrastructure
{
    /// <summary>
    /// The model kinds the dialog offers, each with the kind and sub-kind it is stored under, its
    /// SPICE prefix, model types, pins and netlist template.
    /// </summary>
    public static class ModelKindsHandler
    {
        public class KindInfo
        {
            public string Name;
            public string LegacyKind;
            public string LegacySubKind;
            public string SpicePrefix;
            /// <summary>
            /// The arrays default to empty, so searches over ModelTypes and joins over
            /// ElementParameters never meet null.
            /// </summary>
            public string[] ModelTypes = new string[0];
            public string[] PinNames = new string[0];
            /// <summary>
            /// In the templates, %1 to %n stand for pins in order and '@' followed by a name stands
            /// for a value. SimImplementationEditor builds its subcircuit templates the same way.
            /// </summary>
            public string NetlistTemplate;
            /// <summary>
            /// These are "Name=default" strings, parsed by the editor's NAME=value pattern. For
            /// example, "Value=1k" gives Value with default 1k.
            /// </summary>
            public string[] ElementParameters = new string[0];
            /// <summary>
            /// True for the passive and source kinds, whose netlist line needs only the element
            /// value or gain.
            /// </summary>
            public bool IsModelless;
        }

        /// <summary>
        /// Positions run from Generic at 0 to Spice Subcircuit at 12, so BJT is 9. The two DC
        /// sources share the sub-kind "DC Source" and differ only in legacy kind. The controlled
        /// sources' "\\n" is the two characters backslash and n in C#, not a line break. The second
        /// line of those templates is a zero-volt V source across pins 3 and 4, which the first
        /// line names as the controlling source in the usual SPICE manner.
        /// </summary>
        public static readonly IList<KindInfo> Kinds = new List<KindInfo>
        {
            new KindInfo { Name = "Generic", LegacyKind = "General", LegacySubKind = "Generic Editor", SpicePrefix = string.Empty, NetlistTemplate = string.Empty, IsModelless = true },
            new KindInfo { Name = "Resistor", LegacyKind = "General", LegacySubKind = "Resistor", SpicePrefix = "R", PinNames = new[] { "1", "2" }, NetlistTemplate = "@DESIGNATOR %1 %2 @VALUE", ElementParameters = new[] { "Value=1k" }, IsModelless = true },
            new KindInfo { Name = "Capacitor", LegacyKind = "General", LegacySubKind = "Capacitor", SpicePrefix = "C", PinNames = new[] { "1", "2" }, NetlistTemplate = "@DESIGNATOR %1 %2 @VALUE", ElementParameters = new[] { "Value=1u" }, IsModelless = true },
            new KindInfo { Name = "Inductor", LegacyKind = "General", LegacySubKind = "Inductor", SpicePrefix = "L", PinNames = new[] { "1", "2" }, NetlistTemplate = "@DESIGNATOR %1 %2 @VALUE", ElementParameters = new[] { "Value=1m" }, IsModelless = true },
            new KindInfo { Name = "Voltage Source", LegacyKind = "Voltage Source", LegacySubKind = "DC Source", SpicePrefix = "V", PinNames = new[] { "1", "2" }, NetlistTemplate = "@DESIGNATOR %1 %2 DC @VALUE", ElementParameters = new[] { "Value=0" }, IsModelless = true },
            new KindInfo { Name = "Current Source", LegacyKind = "Current Source", LegacySubKind = "DC Source", SpicePrefix = "I", PinNames = new[] { "1", "2" }, NetlistTemplate = "@DESIGNATOR %1 %2 DC @VALUE", ElementParameters = new[] { "Value=0" }, IsModelless = true },
            new KindInfo { Name = "Current Dependent Voltage Source", LegacyKind = "Voltage Source", LegacySubKind = "Current-Controlled", SpicePrefix = "H", PinNames = new[] { "1", "2", "3", "4" }, NetlistTemplate = "@DESIGNATOR %1 %2 V@DESIGNATOR @GAIN\\nV@DESIGNATOR %3 %4 0", ElementParameters = new[] { "Gain=1" }, IsModelless = true },
            new KindInfo { Name = "Current Dependent Current Source", LegacyKind = "Current Source", LegacySubKind = "Current-Controlled", SpicePrefix = "F", PinNames = new[] { "1", "2", "3", "4" }, NetlistTemplate = "@DESIGNATOR %1 %2 V@DESIGNATOR @GAIN\\nV@DESIGNATOR %3 %4 0", ElementParameters = new[] { "Gain=1" }, IsModelless = true },
            new KindInfo { Name = "Diode", LegacyKind = "Diode", LegacySubKind = string.Empty, SpicePrefix = "D", ModelTypes = new[] { "D" }, PinNames = new[] { "1", "2" }, NetlistTemplate = "@DESIGNATOR %1 %2 @MODEL" },
            new KindInfo { Name = "BJT", LegacyKind = "Transistor", LegacySubKind = "BJT", SpicePrefix = "Q", ModelTypes = new[] { "NPN", "PNP" }, PinNames = new[] { "1", "2", "3" }, NetlistTemplate = "@DESIGNATOR %1 %2 %3 @MODEL" },
            new KindInfo { Name = "JFET", LegacyKind = "Transistor", LegacySubKind = "JFET", SpicePrefix = "J", ModelTypes = new[] { "NJF", "PJF" }, PinNames = new[] { "1", "2", "3" }, NetlistTemplate = "@DESIGNATOR %1 %2 %3 @MODEL" },
            new KindInfo { Name = "MOSFET", LegacyKind = "Transistor", LegacySubKind = "MOSFET", SpicePrefix = "M", ModelTypes = new[] { "NMOS", "PMOS" }, PinNames = new[] { "1", "2", "3", "4" }, NetlistTemplate = "@DESIGNATOR %1 %2 %3 %4 @MODEL" },
            new KindInfo { Name = "Spice Subcircuit", LegacyKind = "General", LegacySubKind = "Spice Subcircuit", SpicePrefix = "X", NetlistTemplate = "@DESIGNATOR @MODEL" },
        };

        /// <summary>
        /// The kind stored under the legacy kind and sub-kind, ignoring case; null when none is.
        /// </summary>
        public static string GetModelKindByLegacyKind(string legacyKind, string legacySubKind)
        {
            // A null kind or sub-kind is compared as empty, so ("Diode", null) finds Diode, whose
            // sub-kind is empty. ("transistor", "bjt") gives "BJT", and an unknown pair gives
            // null.
            return Kinds.FirstOrDefault(x => string.Equals(x.LegacyKind, legacyKind ?? string.Empty, StringComparison.OrdinalIgnoreCase)
                && string.Equals(x.LegacySubKind, legacySubKind ?? string.Empty, StringComparison.OrdinalIgnoreCase))?.Name;
        }

        /// <summary>
        /// Whether the kind works without a model (its netlist line holds all it needs).
        /// </summary>
        public static bool IsModellessKind(string kind)
        {
            // An unknown or null kind gives false.
            return GetKind(kind)?.IsModelless == true;
        }

        public static KindInfo GetKind(string kind)
        {
            // A null or unknown name matches nothing and gives null.
            return Kinds.FirstOrDefault(x => string.Equals(x.Name, kind, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The kind of a SPICE model type such as NPN, or null.
        /// </summary>
        public static KindInfo GetKindByModelType(string modelType)
        {
            // Only Diode, BJT, JFET and MOSFET list model types, so only they can be found this
            // way. For example, "pmos" gives MOSFET.
            return Kinds.FirstOrDefault(x => x.ModelTypes.Contains(modelType, StringComparer.OrdinalIgnoreCase));
        }
    }
}
