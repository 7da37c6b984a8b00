// Stand-in for the host SDK's command delegate in the form that takes the parameter text as a string by reference.
using RT_ClientServerInterface;

namespace DXP
{
    public delegate void StringCommandProc(IServerDocumentView argContext, ref string argParameters);
}
