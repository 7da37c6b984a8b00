// Stand-in for DevExpress.XtraEditors.SimpleButton: a skinnable button; here a plain Button.
namespace DevExpress.XtraEditors
{
    public class SimpleButton : System.Windows.Forms.Button
    {
    }
}
