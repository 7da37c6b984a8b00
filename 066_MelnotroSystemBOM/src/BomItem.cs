/*
 * One row of the System BOM, held as a map from parameter name to value plus its manufacturer
 * solutions. Each named property looks up a fixed parameter name and returns null when that
 * parameter is absent. Quantity and price are computed on demand. The plain Quantity and Price
 * properties use the no-variant parameter, while the ForVariant methods read a variant-specific
 * quantity parameter.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Melnotro.SystemBOM
{
    /// <summary>A row of the System BOM: its parameters by name and its manufacturers.</summary>
    public class BomItem : IBomItem
    {
        private const string QuantityParameterName = "Quantity";

        public string Id => GetParameter("%ID%");
        public string ParentId => GetParameter("%PARENTID%");
        public string UniqueIdName => GetParameter("UniqueIdName");
        public string Designator => GetParameter("Designator");
        public string Comment => GetParameter("Comment");
        public string Description => GetParameter("Description");
        public string VaultGuid => GetParameter("VaultGUID");
        public string ItemGuid => GetParameter("ItemGUID");
        public string RevisionGuid => GetParameter("RevisionGUID");
        public string DesignItemId => GetParameter("Design Item Id");
        public string LibraryName => GetParameter("Library Name");
        public string LibRef => GetParameter("Library Reference");
        public uint Quantity => QuantityForVariant(null);
        public double Price => PriceForVariant(null);

        /// <summary>
        /// Keys use the default case-sensitive comparer, so a key "comment" is not found by the
        /// Comment property's lookup of "Comment".
        /// </summary>
        public Dictionary<string, string> Parameters { get; } = new Dictionary<string, string>();

        public List<ManufacturerData> Manufacturers { get; } = new List<ManufacturerData>();

        /// <summary>Reads "Quantity" for no variant, "Quantity@Name" for a variant; 0 when missing.</summary>
        public uint QuantityForVariant(string variantName)
        {
            // For example, variant "A" reads "Quantity@A", while null or empty reads "Quantity".
            var key = string.IsNullOrEmpty(variantName) ? QuantityParameterName : QuantityParameterName + "@" + variantName;
            // The TryParse result is ignored, so a missing, negative or non-numeric value leaves
            // quantity at 0.
            uint.TryParse(GetParameter(key), out var quantity);
            return quantity;
        }

        /// <summary>The quantity times the unit price of the first supplier of the first manufacturer.</summary>
        public double PriceForVariant(string variantName)
        {
            var supplier = Manufacturers.SelectMany(m => m.Suppliers).FirstOrDefault();
            // SelectMany walks the manufacturers in order, so a manufacturer with no suppliers is
            // skipped and the next one's first supplier is used. For example, a unit price of 0.25
            // and a quantity of 40 give 10. With no supplier at all, the price is 0.
            return supplier == null ? 0 : supplier.UnitPrice * QuantityForVariant(variantName);
        }

        private string GetParameter(string name) => Parameters.TryGetValue(name, out var value) ? value : null;
    }
}
