using System.Xml.Serialization;

namespace Melnotro.SystemBOM.DataModel
{
    /// <summary>
    /// This class provides DTO for COLUMNSVIEW element.
    /// </summary>
    [System.Serializable]
    public sealed class ColumnsViewDto
    {
        /// <summary>
        /// Gets or sets the view mode.
        /// </summary>
        [XmlAttribute(AttributeName = "ViewMode")]
        public ViewMode ViewMode { get; set; }

        /// <summary>
        /// Gets or sets the columns.
        /// </summary>
        [XmlArray(ElementName = ElementName.Columns)]
        [XmlArrayItem(ElementName = ElementName.Column)]
        public ColumnWidthDto[] Columns { get; set; }
    }
}
