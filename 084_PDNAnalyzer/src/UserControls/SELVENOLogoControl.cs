using System.Windows.Forms;

namespace PDNAnalyzer.UserControls
{
    /// <summary>
    /// The maker's logo in the corner of the main view; it shows its background image.
    /// </summary>
    public class SELVENOLogoControl : UserControl
    {
    }
}
