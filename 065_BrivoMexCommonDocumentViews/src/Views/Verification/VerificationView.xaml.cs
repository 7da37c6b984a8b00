/*
 * Code-behind for the verification view, which only loads its markup-defined content.
 */
using System.Windows.Controls;

namespace BrivoMex.Common.DocumentViews.Views.Verification
{
    public partial class VerificationView : UserControl
    {
        public VerificationView()
        {
            InitializeComponent();
        }
    }
}
