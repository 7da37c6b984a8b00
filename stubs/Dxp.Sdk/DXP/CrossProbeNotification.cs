// Stand-in for the host SDK's DXP.CrossProbeNotification: asks the host to cross-probe to a component of a document.
using RT_ClientServerInterface;
using RT_Workspace;

namespace DXP
{
    public class CrossProbeNotification : INotification
    {
        public CrossProbeNotification(int code, IComponent component, string documentPath)
        {
            Code = code;
            Component = component;
            DocumentPath = documentPath;
        }

        public int Code { get; }

        public IComponent Component { get; }

        public string DocumentPath { get; }
    }
}
