// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ServiceDiscovery: the services of a server, each under the server's address.
using Melnotro.Sdk.DxpAppServer.Contracts;

namespace Melnotro.Sdk.DxpAppServer
{
    public class ServiceDiscovery
    {
        private readonly string address;

        public ServiceDiscovery(string address)
        {
            this.address = address?.TrimEnd('/');
        }

        public ServiceInfo Ids { get; private set; }

        public ServiceInfo Vault { get; private set; }

        public ServiceInfo PlmSync { get; private set; }

        public void Discover()
        {
            if (string.IsNullOrEmpty(address))
            {
                return;
            }

            Ids = new ServiceInfo { ServiceUrl = address + "/ids" };
            Vault = new ServiceInfo { ServiceUrl = address + "/vault" };
            PlmSync = new ServiceInfo { ServiceUrl = address + "/plmsync" };
        }
    }
}
