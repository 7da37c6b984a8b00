// Stand-in for DevExpress.XtraTab.XtraTabPage: a page of an XtraTabControl; here a plain TabPage.
namespace DevExpress.XtraTab
{
    public class XtraTabPage : System.Windows.Forms.TabPage
    {
    }
}
