/*
 * No-op implementation of the connections array manager. Every method returns at once, so callers
 * can run the full change sequence on it with no effect.
 */
using Melnotro.Har.WiringDiagram.DesignUtils.Interfaces;
using Melnotro.Har.WiringDiagram.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Har.WiringDiagram.DesignUtils.EmptyImplementations
{
    public class HarnessWiringDiagramConnectionsArrayManagerEmpty : IHarnessWiringDiagramConnectionsArrayManager
    {
        public void InitChangingProcess() { }

        public void AddConnectionsFromWire(HarnessWire wire) { }

        public void RemoveConnectionsByOwnerObjectId(Layer2Id ownerObjectId) { }

        public void FinishChangingProcess() { }

        public void ClearInternalArray() { }
    }
}
