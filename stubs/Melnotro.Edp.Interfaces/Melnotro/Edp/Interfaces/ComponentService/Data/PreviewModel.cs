// Stand-in for the host's Melnotro.Edp.Interfaces.ComponentService.Data.PreviewModel: a model of a component (symbol, footprint, simulation).
using System;
using System.Threading.Tasks;

namespace Melnotro.Edp.Interfaces.ComponentService.Data
{
    public class PreviewModel
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public int? PartNumber { get; set; }
        public Lazy<Task<string>> FilePath { get; set; } = new Lazy<Task<string>>(() => Task.FromResult(string.Empty));
    }
}
