/*
 * Writes .SAVE commands for all voltages, currents and powers when the analysis parameters select
 * that option, and writes nothing otherwise.
 */
using BrivoMex.Common.DocumentViews.Models.Config;

namespace NetlistGenerator.Generators
{
    public class SavesGenerator : GeneratorBase
    {
        private readonly bool needToGenerate;

        public SavesGenerator(string parameters)
        {
            needToGenerate = NeedToGenerate(parameters);
        }

        /// <summary>
        /// Runs once, from the constructor. Returns true only when AnalysesDataSavedIndex is found
        /// and equals exactly "2".
        /// </summary>
        private bool NeedToGenerate(string parameters)
        {
            string value;
            return Utils.GetParamValue(parameters, "AnalysesDataSavedIndex", out value) && value == "2";
        }

        protected override void Generate()
        {
            if (!needToGenerate)
            {
                return;
            }

            GenerateAllVoltagesCurrentsPowers();
        }

        private void GenerateAllVoltagesCurrentsPowers()
        {
            AddTextBlock(".SAVE allV");
            AddTextBlock(".SAVE allI");
            AddTextBlock(".SAVE allP");
        }
    }
}
