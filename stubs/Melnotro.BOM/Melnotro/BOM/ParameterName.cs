// Stand-in for the host BOM engine's Melnotro.BOM.ParameterName: the names of the engine's own parameters.
namespace Melnotro.BOM
{
    public static class ParameterName
    {
        public static string QuantityForVariant(string variant) => "Quantity@" + variant;

        public static class Manual
        {
            /// <summary>True for the ItemType of a row added by hand to the BOM.</summary>
            public static bool IsManualParameter(string itemType) => string.Equals(itemType, "Manual", System.StringComparison.OrdinalIgnoreCase);
        }

        public static class Manufacturer
        {
            public static string Name(int index) => "Manufacturer " + (index + 1);
            public static string PartNumber(int index) => "Manufacturer Part Number " + (index + 1);
            public static string Lifecycle(int index) => "Manufacturer Lifecycle " + (index + 1);
            public static string Packaging(int index) => "Manufacturer Packaging " + (index + 1);
            public static string CiivaId(int index) => "Manufacturer Ciiva Id " + (index + 1);
        }

        public static class Supplier
        {
            public static string Name(int index) => "Supplier " + (index + 1);
            public static string PartNumber(int index) => "Supplier Part Number " + (index + 1);
            public static string Stock(int index) => "Supplier Stock " + (index + 1);
            public static string OrderQuantity(int index) => "Supplier Order Qty " + (index + 1);
            public static string UnitPrice(int index) => "Supplier Unit Price " + (index + 1);
            public static string Subtotal(int index) => "Supplier Subtotal " + (index + 1);
            public static string SubtotalPerBoard(int index) => "Supplier Subtotal Per Board " + (index + 1);
            public static string Currency(int index) => "Supplier Currency " + (index + 1);
            public static string Packaging(int index) => "Supplier Packaging " + (index + 1);
        }
    }
}
