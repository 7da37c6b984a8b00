// Stand-in for the host's Melnotro.Edp.UI.Controls.PreviewInfo: the file and the pattern a preview draws a model from.
using System;
using System.Threading.Tasks;
using Melnotro.Edp.Interfaces.ComponentService.Data;

namespace Melnotro.Edp.UI.Controls
{
    public class PreviewInfo
    {
        public PreviewInfo(PreviewModel model)
        {
            FilePath = model.FilePath;
            // A footprint is found in its library file by its name.
            Pattern = new Lazy<Task<string>>(() => Task.FromResult(model.Name));
        }

        public Lazy<Task<string>> FilePath { get; }
        public Lazy<Task<string>> Pattern { get; }
    }
}
