/*
 * Writes one '.PARAM name=value' statement per global parameter under a comment header, in list
 * order.
 */
using System.Collections.Generic;
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;

namespace NetlistGenerator.Generators
{
    public class GlobalParametersGenerator : GeneratorBase
    {
        private readonly List<GlobalParameter> globalParameters;

        public GlobalParametersGenerator(List<GlobalParameter> globalParameters)
        {
            this.globalParameters = globalParameters;
        }

        protected override void Generate()
        {
            // An empty list returns before the header, so no text at all is produced for this
            // section.
            if (globalParameters.Count == 0) return;

            GenerateHeader();
            GenerateGlobalParameters();
        }

        private void GenerateGlobalParameters()
        {
            foreach (var parameter in globalParameters)
            {
                var parameterString = ".PARAM " + parameter.Name + "=" + parameter.Value;
                AddTextBlock(parameterString);
            }
        }

        private void GenerateHeader()
        {
            AddTextBlock("*Global Parameters:");
        }
    }
}
