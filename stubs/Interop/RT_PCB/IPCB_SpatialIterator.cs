// Stand-in for the host's interop interface RT_PCB.IPCB_SpatialIterator: an iterator over the objects of an area.
using System.Collections.Generic;

namespace RT_PCB
{
    public interface IPCB_SpatialIterator : IPCB_AbstractIterator
    {
        void AddFilter_LayerSet(ISet<TV6_Layer> layers);
        void AddFilter_Area(int x1, int y1, int x2, int y2);
    }
}
