// Stand-in for DevExpress.XtraEditors.XtraForm: a skinnable Windows Forms form; here a plain Form.
namespace DevExpress.XtraEditors
{
    public class XtraForm : System.Windows.Forms.Form
    {
    }
}
