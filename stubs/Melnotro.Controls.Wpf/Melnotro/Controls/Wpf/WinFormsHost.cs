// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.WinFormsHost: the plain WPF host of a Windows Forms control.
namespace Melnotro.Controls.Wpf
{
    public class WinFormsHost : System.Windows.Forms.Integration.WindowsFormsHost
    {
        /// <summary>The Windows Forms control shown.</summary>
        public System.Windows.Forms.Control ChildControl
        {
            get => Child;
            set => Child = value;
        }

        /// <summary>The window handle of the host's external form placed in the control.</summary>
        public System.IntPtr ExternalFormHandle { get; set; }
    }
}
