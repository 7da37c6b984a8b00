// Stand-in for the DevExpress enum DevExpress.Data.SummaryItemType: the members callers use.
namespace DevExpress.Data
{
    public enum SummaryItemType
    {
        None, Count
    }
}
