/*
 * Lists the kinds of BOM a model's BOMtype can hold, each with a Display label. PartCatalog,
 * ItemToCatalog and None carry Visibility = false, and the rest carry no Visibility setting.
 */
namespace SelsaRix.ConfigurationStore.Enums
{
    public enum EBOMType
    {
        [Display(DisplayName = "Part list")]
        PartList = 0,
        [Display(DisplayName = "Single level BOM")]
        SingleLevelBOM = 1,
        [Display(DisplayName = "Multi level BOM")]
        MultiLevelBOM = 2,
        /// <summary>
        /// PartCatalog and ItemToCatalog share the label "Catalog" with the visible CATALOG, so a
        /// label alone can't tell these members apart.
        /// </summary>
        [Display(DisplayName = "Catalog", Visibility = false)]
        PartCatalog = 3,
        [Display(DisplayName = "Catalog", Visibility = false)]
        ItemToCatalog = 4,
        [Display(DisplayName = "", Visibility = false)]
        None = 5,
        [Display(DisplayName = "BOM")]
        BOM = 6,
        [Display(DisplayName = "Catalog")]
        CATALOG = 7,
        [Display(DisplayName = "Parts list")]
        PartsList = 8,
        [Display(DisplayName = "Purchased BOM")]
        PurchasedBOM = 9,
        [Display(DisplayName = "Multiple BOM")]
        MultipleBOM = 10,
        [Display(DisplayName = "Parts EBOM")]
        PartsEBOM = 11,
        [Display(DisplayName = "Single part EBOM")]
        SinglePartEBOM = 12,
        [Display(DisplayName = "Multi part EBOM")]
        MultiPartEBOM = 13,
        [Display(DisplayName = "Multi level EBOM")]
        MultiLevelEBOM = 14
    }
}
