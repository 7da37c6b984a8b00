// Stand-in for the host's Melnotro.Vcs.Common.Classes.VcsFileNames: a list of file names handed to and from the host.
using System.Collections.Generic;
using DXP;

namespace Melnotro.Vcs.Common.Classes
{
    public class VcsFileNames : IVcsFileNames
    {
        private readonly List<string> fileNames = new List<string>();

        public int GetCount() => fileNames.Count;

        public string GetItems(int index) => fileNames[index];

        public void Add(string fileName) => fileNames.Add(fileName);

        public void Delete(int index) => fileNames.RemoveAt(index);
    }
}
