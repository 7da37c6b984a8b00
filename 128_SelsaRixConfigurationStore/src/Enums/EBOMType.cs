namespace SelsaRix.ConfigurationStore.Enums
{
    /// <summary>
    /// XmlSerializer saves member names, so renaming a member stops files that hold the old name
    /// from loading.
    /// </summary>
    public enum EBOMType
    {
        [Display(DisplayName = "Part list")]
        PartList = 0,
        [Display(DisplayName = "Single level BOM")]
        SingleLevelBOM = 1,
        [Display(DisplayName = "Multi level BOM")]
        MultiLevelBOM = 2,
        [Display(DisplayName = "Catalog", Visibility = false)]
        PartCatalog = 3,
        [Display(DisplayName = "Catalog", Visibility = false)]
        ItemToCatalog = 4
    }
}
