// Stand-in for the host's interop interface Rt_SystemDesign.IConnectionDrawingObject.
namespace Rt_SystemDesign
{
    public interface IConnectionDrawingObject : IParametrizedDrawingPrimitive, ILineStyleHolder
    {
        int GetNumberOfConnections();
        IDrawingObjectConnectionNetGroup[] GetConnectionNetGroups();
        IDrawingObjectConnectionNet[] GetConnectionNets();
        string[] GetSources();
        string GetSourceRelativePath(string fileName);
        void CrossProbeToConnection(string netName);
        IDrawingObjectConnectionEntry[] GetConnectionEntries();
        void AddWire();
        bool CanAddWire();
        void RemoveWire(int physicalConnectionId);
        void AddPartToEntry();
        void RemovePartFromEntry(int entryId);
        void SetSelectedEntry(IDrawingObjectConnectionEntry entry);
        void AddNet(int key);
        void AddNetGroup();
        void RemoveNet(int key);
        void RemoveNetGroup(int key);
        void SelectHarnessSource();
        string GetSource();
        void SetSource(string value);
        RT_SystemDesign.ECO.TSdConnectionType GetConnectionType();
        void SetConnectionType(RT_SystemDesign.ECO.TSdConnectionType value);
    }
}
