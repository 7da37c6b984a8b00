// Stand-in for the host's interop interface RT_PCB.IPCB_ParametersFactory: the parameters of board objects.
namespace RT_PCB
{
    public interface IPCB_ParametersFactory
    {
        IPCB_PrimitiveParameters CreateParameters(IPCB_Primitive primitive);
        IPCB_PrimitiveParameters CreatePrimitiveParameters(IPCB_Primitive primitive, object variant);
        IPCB_Parameter CreateParameter(string name, string value, bool isList);
    }
}
