// Stand-in for the host's interop interface SCHInterfaces.IConnectionsArrayExt.
using System.Collections.Generic;

namespace SCHInterfaces
{
    public interface IConnectionsArrayExt : IConnectionsArray
    {
        void UpdateConnections(IEnumerable<(rt_basic.TLocation connectionLocation, int marker, Rt_Schematic.TSize size, bool isManual)> connectionsDetails);
    }
}
