// Stand-in for the host's interop interface RT_PCB.IPCB_LayerSet.
namespace RT_PCB
{
    public interface IPCB_LayerSet
    {
        bool Contains(Basic.TV7_Layer layer);
        void Include(Basic.TV7_Layer layer);
        void Exclude(Basic.TV7_Layer layer);
        void ExcludeAllLayers();
        void ExcludeSignalLayers();
        void ExcludeInternalPlaneLayers();
        void ExcludeMechanicalLayers();
    }
}
