// Stand-in for the host's interop interface DXP.IStrings.
namespace DXP
{
    public interface IStrings
    {
        int GetCount();
        string GetItem(int index);
        void Add(string item);
    }
}
