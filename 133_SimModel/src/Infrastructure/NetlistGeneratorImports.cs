using System.Collections.Generic;
using System.Reflection;

namespace SimModel.Infrastructure
{
    /// <summary>
    /// The netlist generator (NetlistGenerator.dll), reached by reflection as it reaches this one.
    /// </summary>
    public static class NetlistGeneratorImports
    {
        private static readonly MethodInfo ReplaceTemplateParametersMethod =
            AssemblyImports.GetMethod("NetlistGenerator.dll", "NetlistGenerator.ExportFunctions", "ReplaceTemplateParameters");

        /// <summary>
        /// Fills the @ placeholders of the template from the dictionary; the template stays as it
        /// is without the generator.
        /// </summary>
        public static void ReplaceTemplateParameters(ref string template, Dictionary<string, string> parameters)
        {
            if (ReplaceTemplateParametersMethod?.Invoke(null, new object[] { template, parameters }) is string result)
            {
                template = result;
            }
        }
    }
}
