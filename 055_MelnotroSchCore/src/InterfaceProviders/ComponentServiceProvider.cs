/*
 * Serves the local component libraries through IComponentServiceProvider by forwarding to the
 * static ComponentService, adding no caching or filtering.
 */
using System.Collections.Generic;
using Melnotro.Edp.Classes.ComponentService;
using Melnotro.Edp.Interfaces.ComponentService;

namespace Melnotro.Sch.Core.InterfaceProviders
{
    public class ComponentServiceProvider : IComponentServiceProvider
    {
        public IEnumerable<IComponentLibrary> GetLocalLibraries()
        {
            return ComponentService.GetLocalLibraries();
        }
    }
}
