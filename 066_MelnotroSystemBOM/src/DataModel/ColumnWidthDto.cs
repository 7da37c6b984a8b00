using System.Xml.Serialization;

namespace Melnotro.SystemBOM.DataModel
{
    /// <summary>
    /// This class provides DTO for COLUMN element of COLUMNSVIEW.
    /// </summary>
    [System.Serializable]
    public sealed class ColumnWidthDto
    {
        /// <summary>
        /// Gets or sets the parameter name.
        /// </summary>
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the column width.
        /// </summary>
        [XmlAttribute(AttributeName = "Width")]
        public int Width { get; set; }
    }
}
