// Stand-in for the host's Melnotro.Edp.UI.Classes.PreviewModelLocalLibrary: a model found in a library file on this machine.
using System;
using System.Threading.Tasks;
using Melnotro.Edp.Interfaces.ComponentService.Data;

namespace Melnotro.Edp.UI.Classes
{
    public class PreviewModelLocalLibrary : PreviewModel
    {
        public PreviewModelLocalLibrary(string name, string filePath)
        {
            Name = name;
            DisplayFilePath = filePath;
            FilePath = new Lazy<Task<string>>(() => Task.FromResult(filePath));
        }

        public string DisplayFilePath { get; }
    }
}
