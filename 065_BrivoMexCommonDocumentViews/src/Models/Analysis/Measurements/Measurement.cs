using System.Collections.Generic;

namespace BrivoMex.Common.DocumentViews.Models.Analysis.Measurements
{
    /// <summary>
    /// A measurement of an output expression, such as its maximum, with its parameters.
    /// </summary>
    public class Measurement
    {
        public Measurement(string name, string type)
        {
            Name = name;
            Type = type;
        }

        public bool Enabled { get; set; } = true;

        public string Name { get; set; }

        public string Type { get; set; }

        public List<MeasurementParameter> Parameters { get; } = new List<MeasurementParameter>();
    }
}
