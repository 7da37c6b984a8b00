// Stand-in for the host's interop interface RT_PCB.IPCB_BendingLine.
namespace RT_PCB
{
    public interface IPCB_BendingLine
    {
        void AddRegion(string regionName);
        void RemoveRegion(string regionName);
        bool IsAffectRegion(string regionName);
        TCoordPoint GetProperty_FromPoint();
        void SetProperty_FromPoint(TCoordPoint value);
        TCoordPoint GetProperty_ToPoint();
        void SetProperty_ToPoint(TCoordPoint value);
        string GetProperty_Name();
        void SetProperty_Name(string value);
        double GetProperty_Rotation();
        void SetProperty_Rotation(double value);
        double GetState_Angle();
        void SetState_Angle(double value);
        int GetState_FoldIndex();
        void SetState_FoldIndex(int value);
        bool GetState_Locked();
        void SetState_Locked(bool value);
        int GetState_Radius();
        void SetState_Radius(int value);
        void MoveByXY(int dX, int dY);
    }
}
