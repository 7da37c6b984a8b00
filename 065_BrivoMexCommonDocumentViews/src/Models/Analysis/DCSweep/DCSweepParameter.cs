namespace BrivoMex.Common.DocumentViews.Models.Analysis.DCSweep
{
    /// <summary>
    /// A source swept by the DC analysis from one value to another in steps.
    /// </summary>
    public class DCSweepParameter
    {
        public DCSweepParameter(string name, DefValueString from, DefValueString to, DefValueString step)
        {
            Name = name;
            From = from;
            To = to;
            Step = step;
        }

        public bool Enabled { get; set; } = true;
        public string Name { get; set; }
        public DefValueString From { get; set; }
        public DefValueString To { get; set; }
        public DefValueString Step { get; set; }
    }
}
