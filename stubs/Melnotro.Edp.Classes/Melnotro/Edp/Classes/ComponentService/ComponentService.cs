// Stand-in for the host's component service: the details of a vault component; the stand-in host's vaults hold no models.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Edp.Classes.Component.specification.AfsFederation;
using Melnotro.Edp.Interfaces.ComponentService;
using Melnotro.Edp.Interfaces.ComponentService.Data;

namespace Melnotro.Edp.Classes.ComponentService
{
    public class ComponentService
    {
        // The stand-in host has no local libraries.
        public static IEnumerable<IComponentLibrary> GetLocalLibraries() => Enumerable.Empty<IComponentLibrary>();

        public Task<ComponentDetails> GetComponentDetailAsync(SpecificationVaultComponent component) => Task.FromResult(new ComponentDetails());
    }
}
