// Stand-in for the host SDK's command state delegate in the form that takes the parameter, caption and image texts as strings by reference.
using RT_ClientServerInterface;

namespace DXP
{
    public delegate void StringGetStateProc(IServerDocumentView argContext, ref string argParameters, ref bool argEnabled, ref bool argChecked, ref bool argVisible, ref string argCaption, ref string argImageFile);
}
