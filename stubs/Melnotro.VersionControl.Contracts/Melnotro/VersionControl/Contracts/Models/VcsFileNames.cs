// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Models.VcsFileNames: a list of file names.
using System.Collections.Generic;
using RT_VCSFileNames;

namespace Melnotro.VersionControl.Contracts.Models
{
    public class VcsFileNames : IVcsFileNames
    {
        private readonly List<string> items = new List<string>();

        public int GetCount() => items.Count;

        public string GetItems(int index) => items[index];

        public void Add(string fileName) => items.Add(fileName);

        public void AddStrings(IVcsFileNames fileNames)
        {
            for (int i = 0; i < fileNames.GetCount(); i++)
                items.Add(fileNames.GetItems(i));
        }
    }
}
