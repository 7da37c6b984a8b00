// Stand-in for the host's interop interface RT_SchDataModel.ISchDataAliasList.
namespace RT_SchDataModel
{
    public interface ISchDataAliasList
    {
        void Add(string argValue);
        void Assign(ISchDataAliasList argSource);
        void Clear();
        int GetCount();
        string GetValue(int argIndex);
        string GetCommaText();
        void SetCommaText(string argValue);
    }
}
