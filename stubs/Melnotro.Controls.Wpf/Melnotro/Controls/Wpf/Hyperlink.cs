// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.Hyperlink: a WPF hyperlink that opens its address.
using System.Diagnostics;
using System.Windows.Documents;

namespace Melnotro.Controls.Wpf
{
    public class Hyperlink : System.Windows.Documents.Hyperlink
    {
        public Hyperlink(Inline childInline) : base(childInline)
        {
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (NavigateUri != null)
                Process.Start(NavigateUri.AbsoluteUri);
        }
    }
}
