using System.Xml.Serialization;

namespace Melnotro.SystemBOM.DataModel
{
    /// <summary>
    /// This class provides DTO for BAND element.
    /// </summary>
    [System.Serializable]
    public sealed class BandDto
    {
        /// <summary>
        /// Gets or sets the band caption.
        /// </summary>
        [XmlAttribute(AttributeName = "Caption")]
        public string Caption { get; set; }
    }
}
