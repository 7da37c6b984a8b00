using System.Xml.Serialization;

namespace Melnotro.SystemBOM.DataModel
{
    /// <summary>
    /// This class provides DTO for SORTCOLUMN element.
    /// </summary>
    [System.Serializable]
    public sealed class SortColumnDto
    {
        /// <summary>
        /// Gets or sets the parameter name.
        /// </summary>
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the sort direction.
        /// </summary>
        [XmlAttribute(AttributeName = "SortDirection")]
        public SortDirection SortDirection { get; set; }
    }
}
