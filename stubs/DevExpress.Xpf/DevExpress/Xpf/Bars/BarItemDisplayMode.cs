// Stand-in for DevExpress.Xpf.Bars.BarItemDisplayMode: whether a menu item shows its glyph beside its caption.
namespace DevExpress.Xpf.Bars
{
    public enum BarItemDisplayMode
    {
        Content,
        ContentAndGlyph
    }
}
