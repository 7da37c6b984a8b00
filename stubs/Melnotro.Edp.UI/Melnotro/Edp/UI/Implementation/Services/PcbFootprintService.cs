// Stand-in for the host's Melnotro.Edp.UI.Implementation.Services.PcbFootprintService: the footprint helper the panel registers.
using Melnotro.Edp.UI.Contracts.Services;

namespace Melnotro.Edp.UI.Implementation.Services
{
    public class PcbFootprintService : IPcbFootprintService
    {
    }
}
