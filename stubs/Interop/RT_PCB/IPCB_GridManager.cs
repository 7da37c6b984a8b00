// Stand-in for the host's interop interface RT_PCB.IPCB_GridManager.
namespace RT_PCB
{
    public interface IPCB_GridManager
    {
        IPCB_PlacementGrid FindApplicableGrid(IPCB_Primitive primitive);
        IPCB_CartesianGrid AddCartesianGrid();
        IPCB_PolarGrid AddPolarGrid();
        IPCB_PlacementGuideLine AddHorizontalGuide(int y, bool isStatic, object owner);
        IPCB_PlacementGuideLine AddVerticalGuide(int x, bool isStatic, object owner);
        IPCB_PlacementGuideLine AddPlus45DegreeGuide(int x, int y, bool isStatic, object owner);
        IPCB_PlacementGuideLine AddMinus45DegreeGuide(int x, int y, bool isStatic, object owner);
        IPCB_PlacementGuideSnapPoint AddSnapPoint(int x, int y, bool isStatic, object owner);
        bool CanDecrementGridPriority(IPCB_PlacementGrid grid);
        bool CanIncrementGridPriority(IPCB_PlacementGrid grid);
        void DecrementGridPriority(IPCB_PlacementGrid grid);
        void IncrementGridPriority(IPCB_PlacementGrid grid);
        IPCB_PlacementGridIterator CreatePlacementGridIterator();
        IPCB_RealPlacementGuideIterator CreateRealPlacementGuideIterator();
        bool DeleteGrid(IPCB_PlacementGrid grid);
        bool DeleteGuide(IPCB_RealPlacementGuide guide);
        void NextStateID();
        void ResolveGridPriorities();
        bool RunGridEditor(RT_PCB.IPCB_Board board, IPCB_PlacementGrid grid);
    }
}
