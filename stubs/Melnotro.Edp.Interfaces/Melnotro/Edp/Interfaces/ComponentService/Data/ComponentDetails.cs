// Stand-in for the host's Melnotro.Edp.Interfaces.ComponentService.Data.ComponentDetails: the models of a component revision.
using System.Collections.Generic;

namespace Melnotro.Edp.Interfaces.ComponentService.Data
{
    public class ComponentDetails
    {
        public IReadOnlyList<PreviewModel> Symbols { get; set; } = new PreviewModel[0];
        public IReadOnlyList<PreviewModel> Footprints { get; set; } = new PreviewModel[0];
        public IReadOnlyList<PreviewModel> Simulations { get; set; } = new PreviewModel[0];
        public string Source { get; set; }
        public bool IsManaged { get; set; }
    }
}
