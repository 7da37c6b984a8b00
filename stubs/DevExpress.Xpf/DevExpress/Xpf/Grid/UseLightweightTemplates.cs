// Stand-in for the DevExpress enum DevExpress.Xpf.Grid.UseLightweightTemplates: the members callers use.
namespace DevExpress.Xpf.Grid
{
    public enum UseLightweightTemplates
    {
        None, Row
    }
}
