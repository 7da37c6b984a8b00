/*
 * Fixed English display texts for the advanced analysis settings title and the preparation and
 * results step names.
 */
namespace BrivoMex.Common.DocumentViews.Properties
{
    /// <summary>
    /// The part's display texts.
    /// </summary>
    internal static class Resources
    {
        internal static string AnalysisStep_Settings => "Advanced Analysis Settings";

        internal static string PreparationStep_Name => "Preparation";

        internal static string ResultsStep_Name => "Results";
    }
}
