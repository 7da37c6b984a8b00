/*
 * Serializable snapshot of a net: name, unique ID, connection count and whether it connects with
 * polygons and planes. ToObject rebuilds a NetObject and then passes it by reference to the update
 * service, which may replace it. Callers must use the returned instance.
 */
using System.Runtime.Serialization;
using PDNA.DataModel;

namespace PDNAnalyzer.Serialization.Data
{
    [DataContract(Name = "NetObject")]
    internal class NetObjectData : PdnaObjectBaseData
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Connections { get; set; }

        [DataMember]
        public bool ConnectWithPolyAndPlanes { get; set; }

        internal static NetObjectData FromObject(NetObject net)
        {
            return new NetObjectData
            {
                Name = net.Name,
                UniqueID = net.UniqueID,
                Connections = net.Connections,
                ConnectWithPolyAndPlanes = net.ConnectWithPolyAndPlanes
            };
        }

        internal NetObject ToObject(IPdnaObjectUpdateService updateService)
        {
            NetObject net = new NetObject(UniqueID, Name)
            {
                Connections = Connections,
                ConnectWithPolyAndPlanes = ConnectWithPolyAndPlanes
            };
            updateService.UpdateNetObject(ref net);
            return net;
        }
    }
}
