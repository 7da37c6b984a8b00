// Stand-in for the host's interop helper PCB.IPCB_PrimitiveParametersHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_PrimitiveParametersHelper
    {
        public static IPCB_ParameterList ExportToList(IPCB_PrimitiveParameters parameters) => parameters.ExportToList();
        public static IPCB_Parameter FindParameterByName(IPCB_PrimitiveParameters parameters, string name) => parameters.FindParameterByName(name);
    }
}
