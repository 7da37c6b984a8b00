/*
 * Pairs an option's description with its current value, which starts at the description's default.
 */
namespace BrivoMex.Common.DocumentViews.Models.Analysis.Settings
{
    public class SpiceOption
    {
        public SpiceOption(SpiceOptionInfo info)
        {
            Info = info;
            Value = info.DefaultValue;
        }

        public SpiceOptionInfo Info { get; }

        public object Value { get; set; }
    }
}
