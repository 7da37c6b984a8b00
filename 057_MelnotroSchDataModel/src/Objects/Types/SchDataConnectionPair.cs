/*
 * A mutable record of one pair of connection codes and whether that pair is marked connected;
 * SchDataConnectionPairArray holds one record per pair and changes Connected in place.
 */
using RT_Workspace;

namespace Melnotro.Sch.DataModel.Objects.Types
{
    public class SchDataConnectionPair
    {
        public SchDataConnectionPair(TConnectionCode argCode1, TConnectionCode argCode2, bool argConnected)
        {
            Code1 = argCode1;
            Code2 = argCode2;
            Connected = argConnected;
        }

        public TConnectionCode Code1
        {
            get;
            set;
        }

        public TConnectionCode Code2
        {
            get;
            set;
        }

        public bool Connected
        {
            get;
            set;
        }
    }
}
