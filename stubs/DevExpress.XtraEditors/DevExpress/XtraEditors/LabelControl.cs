// Stand-in for DevExpress.XtraEditors.LabelControl: a skinnable label; here a plain Label.
namespace DevExpress.XtraEditors
{
    public class LabelControl : System.Windows.Forms.Label
    {
    }
}
