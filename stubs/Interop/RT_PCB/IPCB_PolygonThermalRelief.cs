// Stand-in for the host's interop interface RT_PCB.IPCB_PolygonThermalRelief.
namespace RT_PCB
{
    public interface IPCB_PolygonThermalRelief
    {
        TPadViaThermalReliefData GetProperty_ThermalReliefData(Basic.TV7_Layer layer);
        void SetProperty_ThermalReliefData(Basic.TV7_Layer layer, TPadViaThermalReliefData data);
        TPadViaThermalReliefDataType GetProperty_ThermalReliefDataType(Basic.TV7_Layer layer);
        void SetProperty_ThermalReliefDataType(Basic.TV7_Layer layer, TPadViaThermalReliefDataType type);
        bool EditThermalReliefData(Basic.TV7_Layer layer, ref TPadViaThermalReliefData data);
        void EditCustomReliefOnLayer(Basic.TV7_Layer layer);
    }
}
