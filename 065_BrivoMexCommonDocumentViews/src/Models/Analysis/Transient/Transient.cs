using System.Collections.Generic;

namespace BrivoMex.Common.DocumentViews.Models.Analysis.Transient
{
    /// <summary>
    /// The transient analysis; with UsePeriods its times come from the periods of the circuit's
    /// sources, and Fourier adds a Fourier analysis of the saved waves.
    /// </summary>
    public class Transient
    {
        public DefValueString StartTime { get; set; } = new DefValueString(string.Empty, "0");
        public DefValueString StopTime { get; set; } = new DefValueString(string.Empty, "5u");
        public DefValueString Step { get; set; } = new DefValueString(string.Empty, "20n");
        public bool UsePeriods { get; set; }
        public DefValueString Periods { get; set; } = new DefValueString(string.Empty, "5");
        public DefValueString Points { get; set; } = new DefValueString(string.Empty, "25");
        public bool UIC { get; set; }
        public bool Fourier { get; set; }
        public DefValueString FundamentalFrequency { get; set; } = new DefValueString(string.Empty, "1meg");
        public DefValueString NumberOfHarmonics { get; set; } = new DefValueString(string.Empty, "10");
        public bool ShowMeasTableChart { get; set; }
        public List<OutputExpression> OutputExpressions { get; } = new List<OutputExpression>();
    }
}
