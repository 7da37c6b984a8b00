// Stand-in for DevExpress.XtraTab.XtraTabControl: a skinnable tab control; here a plain TabControl.
namespace DevExpress.XtraTab
{
    public class XtraTabControl : System.Windows.Forms.TabControl
    {
    }
}
