using System.Collections.Generic;

namespace Melnotro.SystemBOM
{
    /// <summary>Represents a row in the BOM.</summary>
    public interface IBomItem
    {
        /// <summary>Gets the item unique identifier.</summary>
        string Id { get; }

        /// <summary>
        /// Gets the parent item unique identifier.
        /// </summary>
        string ParentId { get; }

        /// <summary>
        /// Gets the item unique identifier name.
        /// </summary>
        string UniqueIdName { get; }

        /// <summary>Gets the item designators.</summary>
        string Designator { get; }

        /// <summary>Gets the item comment.</summary>
        string Comment { get; }

        /// <summary>Gets the item description.</summary>
        string Description { get; }

        /// <summary>Gets the item Vault GUID.</summary>
        string VaultGuid { get; }

        /// <summary>Gets the item GUID.</summary>
        string ItemGuid { get; }

        /// <summary>Gets the item revision GUID.</summary>
        string RevisionGuid { get; }

        /// <summary>Gets the item design item identifier.</summary>
        string DesignItemId { get; }

        /// <summary>
        /// Gets the item library name.
        /// </summary>
        string LibraryName { get; }

        /// <summary>
        /// Gets the item library ref.
        /// </summary>
        string LibRef { get; }

        /// <summary>
        /// Gets the quantity of the item.
        /// If the item is multi-variant, it returns quantity of the first variant.
        /// </summary>
        uint Quantity { get; }

        /// <summary>
        /// Gets the price of the item.
        /// If the item is multi-variant, it returns the price of the first variant.
        /// </summary>
        double Price { get; }

        /// <summary>
        /// Gets the item parameters.
        /// </summary>
        Dictionary<string, string> Parameters { get; }

        /// <summary>
        /// Gets the item manufacturers.
        /// </summary>
        List<ManufacturerData> Manufacturers { get; }

        /// <summary>
        /// Gets the quantity of the item for a specific variant.
        /// </summary>
        /// <param name="variantName">Variant name</param>
        /// <returns>Quantity number.</returns>
        uint QuantityForVariant(string variantName);

        /// <summary>
        /// Gets the price of the item for a specific variant.
        /// </summary>
        /// <param name="variantName">Variant name</param>
        /// <returns>Total price for specific variant.</returns>
        double PriceForVariant(string variantName);
    }
}
