/*
 * Every connections-array operation does nothing here, so callers can run the init, remove, finish
 * and clear sequence without checking whether a working manager exists.
 */
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Har.LayoutDrawing.DesignUtils.Interfaces;

namespace Melnotro.Har.LayoutDrawing.DesignUtils.EmptyImplementations
{
    public class HarnessLayoutDrawingConnectionsArrayManagerEmpty : IHarnessLayoutDrawingConnectionsArrayManager
    {
        #region IHarnessDocumentConnectionsArrayManager members

        public void InitChangingProcess() { }

        public void RemoveConnectionsByOwnerObjectId(Layer2Id ownerObjectId) { }

        public void FinishChangingProcess() { }

        public void ClearInternalArray() { }

        #endregion
    }
}
