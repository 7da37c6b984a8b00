// Stand-in for the host's interop interface DXP.IVcsFileNames.
namespace DXP
{
    public interface IVcsFileNames
    {
        int GetCount();
        string GetItems(int index);
        void Add(string fileName);
        void Delete(int index);
    }
}
