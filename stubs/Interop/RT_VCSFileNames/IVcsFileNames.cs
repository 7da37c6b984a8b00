// Stand-in for the host's interop interface RT_VCSFileNames.IVcsFileNames.
namespace RT_VCSFileNames
{
    public interface IVcsFileNames
    {
        int GetCount();
        string GetItems(int index);
        void Add(string fileName);
        void AddStrings(IVcsFileNames fileNames);
    }
}
