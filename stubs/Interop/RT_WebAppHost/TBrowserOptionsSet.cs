// Stand-in for the host's interop set RT_WebAppHost.TBrowserOptionsSet.
using System.Linq;

namespace RT_WebAppHost
{
    public struct TBrowserOptionsSet
    {
        public byte[] RawData;

        public TBrowserOptionsSet(TBrowserOptions[] values)
        {
            RawData = Basic.SetConverter<TBrowserOptions>.SetToByteArray(values);
        }

        public TBrowserOptions[] GetValues() => RawData == null ? new TBrowserOptions[0] : Basic.SetConverter<TBrowserOptions>.ByteArrayToSet(RawData);
    }
}
