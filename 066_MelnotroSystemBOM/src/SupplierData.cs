/*
 * Plain data holder for one supplier offer of a manufacturer solution. Stock and LastUpdate are
 * nullable, so they can hold no value at all. UnitPrice is the figure that BomItem multiplies by
 * quantity.
 */
using System;

namespace Melnotro.SystemBOM
{
    /// <summary>Represents a supplier part choice of a manufacturer solution (SUPPLIERDATA element).</summary>
    public class SupplierData
    {
        public string Name { get; set; }
        public string Spn { get; set; }
        public bool Pinned { get; set; }
        public uint Priority { get; set; }
        public int? Stock { get; set; }
        public DateTime? LastUpdate { get; set; }
        public string SupplierUrl { get; set; }
        public int OrderQuantity { get; set; }
        public double UnitPrice { get; set; }
        public double OrderPrice { get; set; }
        public string Currency { get; set; }
        public string Packaging { get; set; }
    }
}
