// Stand-in for the host's interop interface RT_PCB.IPCB_ConfinementConstraint.
namespace RT_PCB
{
    public interface IPCB_ConfinementConstraint : IPCB_Primitive
    {
        Basic.TCoordRect GetState_BoundingRectangle();
        string GetState_Name();
        void SetState_Name(string value);
        void MoveToXY(int x, int y);
    }
}
