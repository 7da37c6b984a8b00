// Stand-in for the DevExpress enum DevExpress.Xpf.Grid.GroupSummaryDisplayMode: the members callers use.
namespace DevExpress.Xpf.Grid
{
    public enum GroupSummaryDisplayMode
    {
        Default, AlignByColumns
    }
}
