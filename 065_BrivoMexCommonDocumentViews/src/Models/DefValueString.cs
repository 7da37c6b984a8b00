namespace BrivoMex.Common.DocumentViews.Models
{
    /// <summary>
    /// A setting's text with the default it takes while no text is given: an empty text reads as
    /// the default.
    /// </summary>
    public class DefValueString
    {
        private string value;

        public DefValueString() : this(string.Empty, string.Empty)
        {
        }

        public DefValueString(string value, string defaultValue)
        {
            this.value = value;
            DefaultValue = defaultValue;
        }

        public string Value
        {
            get { return string.IsNullOrEmpty(value) ? DefaultValue : value; }
            set { this.value = value; }
        }

        public string DefaultValue { get; set; }

        /// <summary>
        /// The value in effect, the same as Value.
        /// </summary>
        public string ActualValue => Value;

        public override string ToString() => Value;
    }
}
