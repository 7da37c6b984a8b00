namespace BrivoMex.Common.DocumentViews.Models.Analysis.Settings
{
    /// <summary>
    /// A device group and the deviation the sensitivity analysis applies to it.
    /// </summary>
    public class SensitivityGroup
    {
        public SensitivityGroup(SensitivityGroupType type, DefValueString deviation)
        {
            Type = type;
            Deviation = deviation;
        }

        public bool Enabled { get; set; }
        public SensitivityGroupType Type { get; }
        public DefValueString Deviation { get; set; }
    }
}
