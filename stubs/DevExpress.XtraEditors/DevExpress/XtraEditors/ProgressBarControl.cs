// Stand-in for DevExpress.XtraEditors.ProgressBarControl: a skinnable progress bar; here a plain ProgressBar.
namespace DevExpress.XtraEditors
{
    public class ProgressBarControl : System.Windows.Forms.ProgressBar
    {
    }
}
