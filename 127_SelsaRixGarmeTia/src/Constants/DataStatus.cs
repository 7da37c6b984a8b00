namespace SelsaRix.GarmeTia.Constants
{
    /// <summary>
    /// How far the upload of a BOM or catalog file has come.
    /// </summary>
    public enum DataStatus
    {
        New,
        InProgress,
        Created,
        Linked,
        Failed
    }
}
