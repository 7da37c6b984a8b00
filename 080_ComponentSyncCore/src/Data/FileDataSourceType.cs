/*
 * Kinds of file data source; Unknown is the default value.
 */
namespace ComponentSync.Core.Data
{
    public enum FileDataSourceType
    {
        Unknown,
        Access,
        Excel2003,
        Excel,
        Csv
    }
}
