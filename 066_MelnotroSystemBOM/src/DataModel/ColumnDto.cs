using System.Xml.Serialization;

namespace Melnotro.SystemBOM.DataModel
{
    /// <summary>
    /// This class provides DTO for COLUMN element of GRID: a parameter column and its alias.
    /// </summary>
    [System.Serializable]
    public sealed class ColumnDto
    {
        /// <summary>
        /// Gets or sets the parameter name.
        /// </summary>
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the column alias.
        /// </summary>
        [XmlAttribute(AttributeName = "Caption")]
        public string Caption { get; set; }
    }
}
