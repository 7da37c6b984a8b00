/*
 * Plain data holder for one manufacturer solution of a BOM item. XmlSerializer writes its
 * suppliers as a wrapped list, with element names taken from ElementName constants. BomItem prices
 * an item from the first supplier it finds across these entries, taken in order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Melnotro.SystemBOM.DataModel;

namespace Melnotro.SystemBOM
{
    /// <summary>Represents a manufacturer solution of a BOM item (MANUFACTURERDATA element).</summary>
    public class ManufacturerData
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string CiivaId { get; set; }
        public string Mpn { get; set; }
        public int Rank { get; set; }
        public LifecycleStatusId LifecycleStatus { get; set; }
        public string ManufacturerUrl { get; set; }
        public string PhotoUrl { get; set; }
        public string Packaging { get; set; }

        /// <summary>
        /// Starts as an empty list, so code that enumerates Suppliers, such as BomItem's price
        /// lookup, does not meet null on a new instance.
        /// </summary>
        [XmlArray(ElementName = ElementName.Suppliers)]
        [XmlArrayItem(ElementName = ElementName.SupplierData)]
        public List<SupplierData> Suppliers { get; set; } = new List<SupplierData>();
    }
}
