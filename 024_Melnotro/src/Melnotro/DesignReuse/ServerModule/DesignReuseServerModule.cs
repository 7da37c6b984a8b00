/*
 * Server module that the plugin factory hands to the host. Its constructor builds a private
 * container, resolves the reuse and UI services, then creates and registers a panel view. The
 * panel exists only when the internal UI.DesignReuse option reads true. Callers reach the reuse
 * service through GetDesignReuseService.
 */
using System.Runtime.InteropServices;
using DXP;
using RT_ClientServerInterface;
using IClient = RT_ClientServerInterface.IClient;
using Rt_DesignReuse.Interfaces;
using Autofac;
using Melnotro.DesignReuse.Contracts.Interfaces.Services;

namespace Melnotro.DesignReuse.ServerModule
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)] //Restricting the creation of Class Interfaces.
    public class DesignReuseServerModule : DXP.ServerModule, IDesignReuseServerModule
    {
        private const string DesignReuseOptionName = "UI.DesignReuse";
        private const string DesignReusePanelCaption = "Design Reuse";

        private readonly IContainer container;
        private readonly IClient client;
        private readonly IDesignReuseUIService uiService;
        private readonly IDesignReuseService service;
        private IServerView serverView;

        public DesignReuseServerModule(IClient client) : base("DesignReuse")
        {
            this.client = client;
            container = Bootstrapper.Build();
            service = container.Resolve<IDesignReuseService>();
            uiService = container.Resolve<IDesignReuseUIService>();
            // Runs last because CreateServerView needs uiService to be resolved already.
            InitServerView();
        }

        protected override IServerDocument NewDocumentInstance(string kind, string fileName)
        {
            // The module opens no documents of its own, so every request yields null.
            return null;
        }

        public override IServerView CreateServerView(string argName)
        {
            bool show = GlobalVars.ClientApi.GetInternalOptions().ReadBoolean(DesignReuseOptionName);
            if (!show)
            {
                // The option is set to False - don't create the server view with Design Reuse UI
                return null;
            }
            return new ServerView(uiService.CreateDesignReusePanel(), argName, DesignReusePanelCaption);
        }

        public IDesignReuseService GetDesignReuseService()
        {
            return service;
        }

        private void InitServerView()
        {
            // A view already held is detached from both the client and this module before a new
            // one replaces it.
            if (serverView != null)
            {
                client.RemoveServerView(serverView);
                RemoveServerView(serverView);
            }

            serverView = CreateServerView("DesignReuse");
            // Null means the option was off, and then nothing is registered with either side.
            if (serverView != null)
            {
                AddServerView(serverView);
                client.AddServerView(serverView);
            }
        }
    }
}
