namespace BrivoMex.Common.DocumentViews.Models.Analysis.Settings
{
    /// <summary>
    /// A parameter of the whole circuit, written as a .PARAM line.
    /// </summary>
    public class GlobalParameter
    {
        public GlobalParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
