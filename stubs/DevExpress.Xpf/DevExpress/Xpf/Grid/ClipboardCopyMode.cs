// Stand-in for DevExpress.Xpf.Grid.ClipboardCopyMode.
namespace DevExpress.Xpf.Grid
{
    public enum ClipboardCopyMode
    {
        Default,
        None,
        IncludeHeader,
        ExcludeHeader
    }
}
