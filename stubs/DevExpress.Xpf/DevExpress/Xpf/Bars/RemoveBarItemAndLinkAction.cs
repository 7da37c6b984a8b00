// Stand-in for DevExpress.Xpf.Bars.RemoveBarItemAndLinkAction: a menu customization that takes the named item out.
namespace DevExpress.Xpf.Bars
{
    public class RemoveBarItemAndLinkAction
    {
        public string ItemName { get; set; }
    }
}
