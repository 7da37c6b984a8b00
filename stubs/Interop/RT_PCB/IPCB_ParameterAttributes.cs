// Stand-in for the host's interop interface RT_PCB.IPCB_ParameterAttributes.
namespace RT_PCB
{
    public interface IPCB_ParameterAttributes
    {
        string GetAttribute(string name);
    }
}
