// Stand-in for the host's interface Melnotro.Edp.UI.Contracts.Services.IPcbFootprintService.
using Melnotro.Edp.UI.Classes;

namespace Melnotro.Edp.UI.Contracts.Services
{
    public interface IPcbFootprintService
    {
        /// <summary>The library that holds the footprint, or null when none is found.</summary>
        PcbFootprintInfo GetFootprint(KeyPcbFootprint key, bool forceLoad);
    }
}
