// Stand-in for the host's interop interface RT_SchDataModel.ISchDataConnectionPairArray.
using RT_Workspace;
namespace RT_SchDataModel
{
    public interface ISchDataConnectionPairArray
    {
        void Assign(ISchDataConnectionPairArray argSource);
        ISchDataConnectionPairArray Replicate();
        bool Equals(ISchDataConnectionPairArray argArray);
        int ConnectedCount();
        bool GetValue(TConnectionCode argIndex1, TConnectionCode argIndex2);
        void SetValue(TConnectionCode argIndex1, TConnectionCode argIndex2, bool argValue);
        void ImportFromString(string argData);
        string ExportToString();
    }
}
