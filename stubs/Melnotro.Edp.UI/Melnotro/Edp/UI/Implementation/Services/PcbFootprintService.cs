// Stand-in for the host's Melnotro.Edp.UI.Implementation.Services.PcbFootprintService: the footprint helper the panel registers; the stand-in host has no footprint libraries.
using Melnotro.Edp.UI.Classes;
using Melnotro.Edp.UI.Contracts.Services;

namespace Melnotro.Edp.UI.Implementation.Services
{
    public class PcbFootprintService : IPcbFootprintService
    {
        public PcbFootprintInfo GetFootprint(KeyPcbFootprint key, bool forceLoad) => null;
    }
}
