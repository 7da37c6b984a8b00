using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Validation.CheckEngine
{
    /// <summary>
    /// The overloads the object switch hands on to: blankets of components and sheet symbols, other
    /// part kinds and single pins.
    /// </summary>
    public partial class SuppressionProvider
    {
        /// <summary>
        /// Markers placed in the active blankets that cover the object.
        /// </summary>
        private NoErcsCollectiveInfo GetNoErcsCollectiveInfo(Func<IReadOnlyList<Layer2Id>> getBlanketsIds)
        {
            return NoErcsCollectiveInfo.Create(getBlanketsIds()
                .Select(schematic.GetObject<Blanket>)
                .Where(blanket => blanket != null && !schematic.IsMasked(blanket))
                .SelectMany(blanket => blanket.GetDirectiveObjectsIds())
                .Select(schematic.GetObject<NoErc>)
                .Where(noErc => noErc != null && !schematic.IsMasked(noErc)));
        }

        /// <summary>
        /// A part of another kind is suppressed through the links its pins touch, as ports are.
        /// </summary>
        private NoErcsCollectiveInfo GetNoErcsCollectiveInfo(PartBase part)
        {
            NoErcsCollectiveInfo result = NoErcsCollectiveInfo.Empty;
            foreach (var pin in part.GetPinsBase())
            {
                result = NoErcsCollectiveInfo.Or(result, GetNoErcsCollectiveInfo(pin));
            }

            return result;
        }

        /// <summary>
        /// A pin takes the markers of the link it is connected to; an unconnected pin has none.
        /// </summary>
        private NoErcsCollectiveInfo GetNoErcsCollectiveInfo(PinBase pinBase)
        {
            var connectionLink = pinBase.HasConnection() ? schematic.GetConnectionLink(pinBase.GetConnectionId()) : null;
            return connectionLink != null ? GetNoErcsCollectiveInfo(connectionLink) : NoErcsCollectiveInfo.Empty;
        }
    }
}
