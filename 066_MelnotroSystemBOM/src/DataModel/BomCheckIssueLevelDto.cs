using System.Xml.Serialization;

namespace Melnotro.SystemBOM.DataModel
{
    /// <summary>
    /// This class provides DTO for ISSUELEVEL element.
    /// </summary>
    [System.Serializable]
    public sealed class BomCheckIssueLevelDto
    {
        /// <summary>
        /// Gets or sets the BOM check identifier.
        /// </summary>
        [XmlAttribute(AttributeName = "CheckId")]
        public string CheckId { get; set; }

        /// <summary>
        /// Gets or sets the issue level.
        /// </summary>
        [XmlAttribute(AttributeName = "IssueLevel")]
        public IssueLevel IssueLevel { get; set; }
    }
}
