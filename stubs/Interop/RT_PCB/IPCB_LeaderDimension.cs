// Stand-in for the host's interop interface RT_PCB.IPCB_LeaderDimension.
namespace RT_PCB
{
    public interface IPCB_LeaderDimension : IPCB_Dimension
    {
        bool GetState_Dot();
        void SetState_Dot(bool value);
        int GetState_DotSize();
        void SetState_DotSize(int value);
        TShape GetState_Shape();
        void SetState_Shape(TShape value);
        int GetState_Size();
        void SetState_Size(int value);
    }
}
