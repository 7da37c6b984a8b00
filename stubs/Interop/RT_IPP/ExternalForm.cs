// Stand-in for the host's RT_IPP.ExternalForm: a Windows Forms form that the host embeds in its own window.
using System.Windows.Forms;
using RT_ClientServerInterface;

namespace RT_IPP
{
    public class ExternalForm : IExternalForm
    {
        public ExternalForm(Form form)
        {
            Form = form;
        }

        public Form Form { get; }

        public System.IntPtr GetHandle() => Form.Handle;

        public void SetFocus() => Form.Focus();

        /// <summary>The host's window that held the form is gone: the form goes with it.</summary>
        public virtual void ParentWindowDestroyed()
        {
            Form.Dispose();
        }
    }
}
