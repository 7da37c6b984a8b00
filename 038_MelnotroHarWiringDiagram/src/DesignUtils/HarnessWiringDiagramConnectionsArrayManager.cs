/*
 * Records the endpoints of a wire's segments as pending connection entries, but only while the
 * document is in a change process.
 */
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.DesignUtils;
using System.Collections.Generic;
using Melnotro.Har.WiringDiagram.Design;
using Rt_Schematic;
using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.DesignUtils;
using Melnotro.Har.WiringDiagram.DesignUtils.Interfaces;

namespace Melnotro.Har.WiringDiagram.DesignUtils
{
    public class HarnessWiringDiagramConnectionsArrayManager : HarnessDocumentConnectionsArrayManager, IHarnessWiringDiagramConnectionsArrayManager
    {
        public HarnessWiringDiagramConnectionsArrayManager(HarnessWiringDiagram wiringDiagram) : base(wiringDiagram)
        {
        }

        public void AddConnectionsFromWire(HarnessWire wire)
        {
            // Outside a change process the call does nothing, and ChangedConnectionsMap gets no
            // entries for the wire.
            if (!InChangingProcess())
            {
                return;
            }
            var wireId = wire.Id;
            TSize lineWidth = wire.LineWidth;
            IEnumerable<HarnessWireSegment> segments = wire.GetSegments();
            foreach (HarnessWireSegment segment in segments)
            {
                Layer2Id segmentId = segment.Id;
                // Each segment adds two entries keyed by the wire id, one per endpoint, both
                // carrying the segment id and the wire's line width; the AddIfNotExists results
                // are discarded.
                _=ChangedConnectionsMap.AddIfNotExists(wireId, new ConnectionInfo(segment.GetPoint1(), wireId, segmentId, lineWidth), out _);
                _ = ChangedConnectionsMap.AddIfNotExists(wireId, new ConnectionInfo(segment.GetPoint2(), wireId, segmentId, lineWidth), out _);
            }
        }
    }
}
