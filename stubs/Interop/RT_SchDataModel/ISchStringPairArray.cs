// Stand-in for the host's interop interface RT_SchDataModel.ISchStringPairArray.
namespace RT_SchDataModel
{
    public interface ISchStringPairArray
    {
        ISchStringPair GetItem(int argIndex);
        int GetCount();
        void AddItem(ISchStringPair item);
    }
}
