using System.Xml;
using System.Xml.Serialization;

namespace Melnotro.SystemBOM.DataModel
{
    /// <summary>
    /// This class provides DTO for ROW element: one attribute per parameter (the name encoded with
    /// <see cref="XmlConvert.EncodeLocalName"/>) and the manufacturers.
    /// </summary>
    [System.Serializable]
    public sealed class RowDto
    {
        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        [XmlAnyAttribute]
        public XmlAttribute[] Parameters { get; set; }

        /// <summary>
        /// Gets or sets the manufacturers.
        /// </summary>
        [XmlArray(ElementName = ElementName.Manufacturers)]
        [XmlArrayItem(ElementName = ElementName.ManufacturerData)]
        public ManufacturerData[] Manufacturers { get; set; }
    }
}
