namespace BrivoMex.Common.DocumentViews.Models.Analysis.Settings
{
    /// <summary>
    /// A parameter stepped by the parameter sweep: a range, or a list of values.
    /// </summary>
    public class SweepParameter
    {
        public bool Enabled { get; set; } = true;
        public string Name { get; set; } = string.Empty;
        public SweepType Type { get; set; }
        public DefValueString From { get; set; } = new DefValueString();
        public DefValueString To { get; set; } = new DefValueString();
        public DefValueString Step { get; set; } = new DefValueString();
        public string Values { get; set; } = string.Empty;
        public bool Relative { get; set; }
    }
}
