namespace SelsaRix.GarmeTia.Constants
{
    /// <summary>
    /// What an uploaded metadata file holds.
    /// </summary>
    public enum DataType
    {
        BOM,
        Catalog
    }
}
