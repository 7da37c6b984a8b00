// Stand-in for the host's interop interface RT_PCB.IPCB_Parameter.
namespace RT_PCB
{
    public interface IPCB_Parameter
    {
        string GetName();
        string GetValue();
        void SetValue(string value);
        void SetName(string name);
        IPCB_ParameterAttributes GetAttributes();
    }
}
