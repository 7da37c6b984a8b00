using Melnotro.Sch.Compilation.Adapters;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    /// <summary>Answers shared by the net items that stand on a wire through a pin of their own.</summary>
    public static class NetItemAdapterUtils
    {
        /// <summary>
        /// The sub-net key of an object placed through its pin: the link of the wire the pin is on,
        /// so objects on one wire share a sub-net, or the object's own id when it stands on none.
        /// </summary>
        public static Layer2Id GetConnectionLinkIdOrOwn(PinBase pin, Layer2Id objectId, DocumentAdapter ownerDocument)
        {
            if (pin != null && pin.HasConnection() && ownerDocument?.Schematic.GetConnectionLink(pin.GetConnectionId()) is ConnectionLink link)
            {
                return link.Id;
            }

            return objectId;
        }
    }
}
