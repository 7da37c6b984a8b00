// Stand-in for the host's interop interface RT_ClientServerInterface.ICommandLauncher: a module's commands as the host asks about them.
using System.Text;

namespace RT_ClientServerInterface
{
    public interface ICommandLauncher
    {
        void GetCommandState(StringBuilder command, StringBuilder parameters, IServerDocumentView view, ref bool enabled, ref bool @checked, ref bool visible, StringBuilder caption, StringBuilder imageFile);
    }
}
