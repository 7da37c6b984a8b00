// Stand-in for the host's interop interface RT_CommonInterfaces.IStrings.
namespace RT_CommonInterfaces
{
    public interface IStrings
    {
        int GetCount();
        string GetItem(int index);
        void Add(string item);
    }
}
