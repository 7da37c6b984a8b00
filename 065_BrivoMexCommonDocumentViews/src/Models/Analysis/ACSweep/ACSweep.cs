/*
 * Holds the AC sweep settings, plus the noise analysis options. By default the sweep runs from 1
 * to 1meg with 100 points on a decade scale. Text fields start empty, not null.
 */
using System.Collections.Generic;

namespace BrivoMex.Common.DocumentViews.Models.Analysis.ACSweep
{
    /// <summary>
    /// The AC sweep and the noise analysis, which runs over the same frequencies.
    /// </summary>
    public class ACSweep
    {
        public DefValueString StartFrequency { get; set; } = new DefValueString(string.Empty, "1");
        public DefValueString EndFrequency { get; set; } = new DefValueString(string.Empty, "1meg");
        public DefValueString Points { get; set; } = new DefValueString(string.Empty, "100");
        public ACSweepType Type { get; set; } = ACSweepType.Decade;
        public bool NoiseAnalysis { get; set; }
        public string NoiseSource { get; set; } = string.Empty;
        public string OutputNode { get; set; } = string.Empty;
        /// <summary>
        /// Node "0" is the SPICE ground.
        /// </summary>
        public string RefNode { get; set; } = "0";
        public int NoisePointsPerSummary { get; set; }
        public bool ShowMeasTableChart { get; set; }
        /// <summary>
        /// Get-only lists, so callers fill them in place.
        /// </summary>
        public List<OutputExpression> OutputExpressions { get; } = new List<OutputExpression>();
        public List<string> NoiseSources { get; } = new List<string>();
        public List<string> Nodes { get; } = new List<string>();
    }
}
