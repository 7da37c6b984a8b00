// Stand-in for DevExpress.XtraEditors.TextEdit: a skinnable text box; here a plain TextBox.
namespace DevExpress.XtraEditors
{
    public class TextEdit : System.Windows.Forms.TextBox
    {
    }
}
