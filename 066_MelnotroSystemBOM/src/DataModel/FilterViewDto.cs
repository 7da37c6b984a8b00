using System.Xml.Serialization;

namespace Melnotro.SystemBOM.DataModel
{
    /// <summary>
    /// This class provides DTO for FILTERVIEW element.
    /// </summary>
    [System.Serializable]
    public sealed class FilterViewDto
    {
        /// <summary>
        /// Gets or sets the view mode.
        /// </summary>
        [XmlAttribute(AttributeName = "ViewMode")]
        public ViewMode ViewMode { get; set; }

        /// <summary>
        /// Gets or sets the filter string.
        /// </summary>
        [XmlAttribute(AttributeName = "FilterString")]
        public string FilterString { get; set; }
    }
}
