using System.Xml.Serialization;

namespace Melnotro.SystemBOM.DataModel
{
    /// <summary>
    /// This class provides DTO for BOMSET element.
    /// </summary>
    [System.Serializable]
    public sealed class BomSetDto
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the view mode.
        /// </summary>
        [XmlAttribute(AttributeName = "ViewMode")]
        public ViewMode ViewMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether not fitted items are shown.
        /// </summary>
        [XmlAttribute(AttributeName = "ShowNotFitted")]
        public bool ShowNotFitted { get; set; }

        /// <summary>
        /// Gets or sets the columns of each view mode.
        /// </summary>
        [XmlArray(ElementName = ElementName.VisibleColumns)]
        [XmlArrayItem(ElementName = ElementName.ColumnsView)]
        public ColumnsViewDto[] Columns { get; set; }

        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        [XmlArray(ElementName = ElementName.SortOrder)]
        [XmlArrayItem(ElementName = ElementName.SortColumn)]
        public SortColumnDto[] SortOrder { get; set; }

        /// <summary>
        /// Gets or sets the filter strings of each view mode.
        /// </summary>
        [XmlArray(ElementName = ElementName.Filters)]
        [XmlArrayItem(ElementName = ElementName.FilterView)]
        public FilterViewDto[] FilterStrings { get; set; }
    }
}
