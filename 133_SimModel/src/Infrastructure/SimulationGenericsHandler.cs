/*
 * A fixed lookup table for the simulation generics library. Each row ties a generic component name
 * to its model name in that library and to the quick-access model type label shown for it. Each
 * method matches one column, ignoring case, and returns another column from the first matching
 * row, or null when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SimModel.Infrastructure
{
    /// <summary>
    /// The components of the simulation generics library: component name, the name of its model
    /// in the library and the quick model type the dialog shows for it.
    /// </summary>
    public static class SimulationGenericsHandler
    {
        /// <summary>
        /// Item1 is the component name, Item2 the library model name and Item3 the type label. The
        /// labels are the same strings as the matching ModelKindsHandler kind names.
        /// </summary>
        private static readonly Tuple<string, string, string>[] Generics =
        {
            Tuple.Create("Resistor", "RESISTOR", "Resistor"),
            Tuple.Create("Capacitor", "CAPACITOR", "Capacitor"),
            Tuple.Create("Inductor", "INDUCTOR", "Inductor"),
            Tuple.Create("VSRC", "VSRC", "Voltage Source"),
            Tuple.Create("ISRC", "ISRC", "Current Source"),
            Tuple.Create("CCVS_4pins", "CCVS", "Current Dependent Voltage Source"),
            Tuple.Create("CCCS_4pins", "CCCS", "Current Dependent Current Source"),
        };

        public static string GetCompNameByModelName(string modelName)
        {
            // For example, "ccvs" gives "CCVS_4pins".
            return Generics.FirstOrDefault(x => string.Equals(x.Item2, modelName, StringComparison.OrdinalIgnoreCase))?.Item1;
        }

        public static string GetGenericSimModelNameByCompName(string compName)
        {
            return Generics.FirstOrDefault(x => string.Equals(x.Item1, compName, StringComparison.OrdinalIgnoreCase))?.Item2;
        }

        public static string GetQuickAccessModelTypeByCompName(string compName)
        {
            return Generics.FirstOrDefault(x => string.Equals(x.Item1, compName, StringComparison.OrdinalIgnoreCase))?.Item3;
        }

        public static string GetGenericCompNameByModelTypeName(string modelTypeName)
        {
            // For example, "Voltage Source" gives "VSRC", and a label outside the table gives
            // null.
            return Generics.FirstOrDefault(x => string.Equals(x.Item3, modelTypeName, StringComparison.OrdinalIgnoreCase))?.Item1;
        }

        public static List<string> GetQuickAccessModelTypes()
        {
            // Returns a new list of the seven labels, in table order, on every call.
            return Generics.Select(x => x.Item3).ToList();
        }
    }
}
