// Stand-in for the host's interop interface RT_PCB.IPCB_LayerObjectIterator.
namespace RT_PCB
{
    public interface IPCB_LayerObjectIterator : IPCB_LayerIterator
    {
        void SetBeforeFirst();
        void AddFilter_ElectricalLayers();
        bool MelnotroSuccessNextLayer(TLayerPartition[] partitions, ref int layerId);
    }
}
