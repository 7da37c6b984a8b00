// Stand-in for the host's interop interface RT_PCB.IPCB_PrimitiveParameters.
namespace RT_PCB
{
    public interface IPCB_PrimitiveParameters
    {
        int Count();
        IPCB_Parameter GetParameterByIndex(int index);
        void SwitchToCurrentVariant();
        IPCB_ParameterList ExportToList();
        IPCB_Parameter FindParameterByName(string name);
        void SwitchToDefaultVariant();
        void SwitchAppurtenance(TParameterAppurtenance appurtenance);
        void RemoveByName(string name);
        void AddOrSetParameter(IPCB_Parameter parameter);
        void ImportFromList(IPCB_ParameterList list);
    }
}
