namespace BrivoMex.Common.DocumentViews.Models.Analysis.Settings
{
    /// <summary>
    /// A single device or parameter and the deviation the sensitivity analysis applies to it.
    /// </summary>
    public class SensitivityParameter
    {
        public bool Enabled { get; set; } = true;
        public string Name { get; set; } = string.Empty;
        public DefValueString Deviation { get; set; } = new DefValueString(string.Empty, "1%");
    }
}
