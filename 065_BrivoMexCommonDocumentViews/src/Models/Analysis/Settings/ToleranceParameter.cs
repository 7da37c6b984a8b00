namespace BrivoMex.Common.DocumentViews.Models.Analysis.Settings
{
    /// <summary>
    /// The tolerance of a device group in a Monte Carlo analysis, in percent.
    /// </summary>
    public class ToleranceParameter
    {
        public ToleranceParameter(ToleranceParameterType type, double value)
        {
            Type = type;
            Value = value;
        }

        public bool Enabled { get; set; }
        public ToleranceParameterType Type { get; }
        public double Value { get; set; }
    }
}
