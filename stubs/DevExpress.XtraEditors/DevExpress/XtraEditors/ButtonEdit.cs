// Stand-in for DevExpress.XtraEditors.ButtonEdit: a text box with buttons; here a plain TextEdit.
namespace DevExpress.XtraEditors
{
    public class ButtonEdit : TextEdit
    {
    }
}
