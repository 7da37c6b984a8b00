namespace BrivoMex.Common.DocumentViews.Models.Analysis.Measurements
{
    /// <summary>
    /// A parameter of a measurement, such as FROM or TO, with the default it has when left empty.
    /// </summary>
    public class MeasurementParameter
    {
        public MeasurementParameter(string name, string defaultValue)
        {
            Name = name;
            Value = new DefValueString(string.Empty, defaultValue);
        }

        public string Name { get; set; }

        public DefValueString Value { get; set; }
    }
}
