// Stand-in for the host's interop interface RT_PCB.IPCB_SmartUnionObject.
namespace RT_PCB
{
    /// <summary>
    /// Exposes union state, refresh and invalidation.
    /// </summary>
    public interface IPCB_SmartUnionObject
    {
        bool AllowSelectPrimsInUnion();
        TSmartUnionObjectType GetState_UnionType();
        int GetState_UnionIndex();
        string GetState_Name();
        void Refresh();
        void Invalidate();
        bool GetState_InBoard();
    }
}
