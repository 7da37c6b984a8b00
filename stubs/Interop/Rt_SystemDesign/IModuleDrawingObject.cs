// Stand-in for the host's interop interface Rt_SystemDesign.IModuleDrawingObject.
namespace Rt_SystemDesign
{
    public interface IModuleDrawingObject : IParametrizedDrawingPrimitive, ILineStyleHolder
    {
        ILinkedPropertySource GetTitle();
        string[] GetSources();
        AssemblyRevision[] GetRevisions();
        string[] GetBoards();
        void SelectProject();
        IDrawingObjectFunctionalBlock[] GetFunctionalBlocks();
        void AddEntry();
        void RemoveEntries(IDrawingObjectEntry[] entries);
        void AddFunctionalBlock();
        void RemoveFunctionalBlock(IDrawingObjectFunctionalBlock block);
        IDrawingObjectEntry[] GetEntries();
        bool CanEditEntries();
        bool CanSetBoard();
        void MergeEntries(IDrawingObjectEntry[] entries);
        bool CanMergeEntries(IDrawingObjectEntry[] entries);
        void SplitEntry(IDrawingObjectEntry entry);
        bool CanSplitEntry(IDrawingObjectEntry entry);
        string GetSource();
        void SetSource(string value);
        string GetProjectName();
        void SetProjectName(string value);
        string GetBoard();
        void SetBoard(string value);
        double GetWidth();
        void SetWidth(double value);
        double GetHeight();
        void SetHeight(double value);
        FillStyle GetFillStyle();
        void SetFillStyle(FillStyle value);
        AssemblyRevision GetRevision();
        void SetRevision(AssemblyRevision value);
    }
}
