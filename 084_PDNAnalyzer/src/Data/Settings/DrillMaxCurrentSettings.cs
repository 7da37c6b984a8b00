using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace PDNAnalyzer.Data.Settings
{
    /// <summary>
    /// The current a via may carry by its drill size.
    /// </summary>
    [DataContract]
    public class DrillMaxCurrentSettings
    {
        [DataMember]
        public List<DrillMaxCurrent> Items { get; set; } = new List<DrillMaxCurrent>();

        /// <summary>
        /// The current of the largest drill listed that the drill reaches; 0 (no limit) below all of them.
        /// </summary>
        public double GetMaxAvailCurrentForDrill(double drillMils)
        {
            DrillMaxCurrent item = Items.Where(x => x.DrillMils <= drillMils).OrderBy(x => x.DrillMils).LastOrDefault();
            return item != null ? item.MaxCurrent : 0;
        }
    }

    [DataContract]
    public class DrillMaxCurrent
    {
        [DataMember]
        public double DrillMils { get; set; }

        [DataMember]
        public double MaxCurrent { get; set; }
    }
}
