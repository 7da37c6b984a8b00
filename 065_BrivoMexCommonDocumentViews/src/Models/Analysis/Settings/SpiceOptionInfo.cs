namespace BrivoMex.Common.DocumentViews.Models.Analysis.Settings
{
    /// <summary>
    /// A simulator option: its name and default, a bool for a flag.
    /// </summary>
    public class SpiceOptionInfo
    {
        public SpiceOptionInfo(string name, object defaultValue)
        {
            Name = name;
            DefaultValue = defaultValue;
        }

        public string Name { get; }

        public object DefaultValue { get; }
    }
}
