// Stand-in for the host's interop interface RT_SchDataModel.ISchDataImplementationDesignatorList.
namespace RT_SchDataModel
{
    public interface ISchDataImplementationDesignatorList
    {
        void Add(string argValue);
        void Assign(ISchDataImplementationDesignatorList argSource);
        void Clear();
        string ExportToString();
        int GetCount();
        string GetValue(int argIndex);
    }
}
