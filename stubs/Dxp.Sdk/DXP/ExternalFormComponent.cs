// Stand-in for the host SDK's DXP.ExternalFormComponent: places a host external form on an editor form.
using RT_ClientServerInterface;

namespace DXP
{
    public class ExternalFormComponent
    {
        public ExternalFormComponent(ServerEditorForm argForm)
        {
            Form = argForm;
        }

        public ExternalFormComponent(System.Windows.Forms.Control argHost)
        {
            Host = argHost;
        }

        public ServerEditorForm Form { get; }

        public System.Windows.Forms.Control Host { get; }

        public IExternalForm ExternalForm { get; private set; }

        public void SetExternalForm(IExternalForm argExternalForm) => ExternalForm = argExternalForm;

        public IExternalForm GetExternalForm() => ExternalForm;

        public System.IntPtr Handle => Host?.Handle ?? System.IntPtr.Zero;
    }
}
