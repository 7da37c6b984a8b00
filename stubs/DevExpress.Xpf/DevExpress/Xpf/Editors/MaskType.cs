// Stand-in for the DevExpress enum DevExpress.Xpf.Editors.MaskType: the members callers use.
namespace DevExpress.Xpf.Editors
{
    public enum MaskType
    {
        None, Numeric
    }
}
