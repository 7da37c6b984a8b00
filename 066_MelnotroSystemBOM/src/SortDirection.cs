namespace Melnotro.SystemBOM
{
    /// <summary>
    /// Specifies the sorting direction.
    /// </summary>
    public enum SortDirection
    {
        /// <summary>
        /// Sort by Ascending.
        /// </summary>
        Asc = 0,

        /// <summary>
        /// Sort by Descending.
        /// </summary>
        Desc = 1
    }
}
