namespace SelsaRix.GarmeTia.Models.SelsaRixDocument
{
    /// <summary>
    /// The document kinds the API names in generationParams.bomType; the names match EBOMType's, so
    /// one parses into the other.
    /// </summary>
    public enum GenerationParamsBOMType
    {
        PartList,
        SingleLevelBOM,
        MultiLevelBOM,
        BOM,
        CATALOG
    }
}
