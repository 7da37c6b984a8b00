// Stand-in for the host's Melnotro.Controls.Wpf.TemplateLocation: where a document template is kept.
namespace Melnotro.Controls.Wpf
{
    public enum TemplateLocation
    {
        Disk,
        Local,
        User,
        Machine,
        Server,
        Connection,
        AD
    }
}
