// Stand-in for DevExpress.XtraEditors.CheckEdit: a skinnable check box; here a plain CheckBox.
namespace DevExpress.XtraEditors
{
    public class CheckEdit : System.Windows.Forms.CheckBox
    {
    }
}
