/*
 * Module-level reuse service: creating a snippet just opens the UI service's create-snippet
 * dialog, with the UI service supplied by the container.
 */
using Melnotro.DesignReuse.Contracts.Interfaces.Services;
using Rt_DesignReuse.Interfaces;

namespace Melnotro.DesignReuse.ServerModule.Services
{
    public class DesignReuseService : IDesignReuseService
    {
        private readonly IDesignReuseUIService uiService;

        public DesignReuseService(IDesignReuseUIService uiService)
        {
            this.uiService = uiService;
        }

        public void CreateSnippet()
        {
            uiService.ShowCreateSnippetDialog();
        }
    }
}
