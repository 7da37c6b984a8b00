// Stand-in for the host's interop interface RT_PCB.IPCB_CounterHoleParams.
namespace RT_PCB
{
    public interface IPCB_CounterHoleParams
    {
        TCounterHoleType GetCounterHoleType();
        TCounterHoleDirection GetDirection();
        void SetDirection(TCounterHoleDirection direction);
        void SetMaterial(TCounterHoleMaterial material);
        int GetDiameter();
        void SetDiameter(int diameter);
        int GetDepth();
        void SetDepth(int depth);
        double GetAngle();
        void SetAngle(double angle);
        int GetDepthForDiameter(int diameter);
    }
}
