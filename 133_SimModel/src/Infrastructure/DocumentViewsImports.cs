using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace SimModel.Infrastructure
{
    /// <summary>
    /// The simulation dashboard (BrivoMex.Common.DocumentViews.dll), reached by reflection.
    /// </summary>
    public static class DocumentViewsImports
    {
        private static readonly MethodInfo GetGlobalParameterListMethod =
            AssemblyImports.GetMethod(Path.Combine("DocumentViews", "BrivoMex.Common.DocumentViews.dll"), "BrivoMex.Common.DocumentViews.ExportFunctions", "GetGlobalParameterList");

        /// <summary>
        /// The global parameters of the simulation as name and value; null without the dashboard.
        /// </summary>
        public static List<Tuple<string, string>> GetGlobalParameterList()
        {
            return GetGlobalParameterListMethod?.Invoke(null, null) as List<Tuple<string, string>>;
        }
    }
}
