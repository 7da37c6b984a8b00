/*
 * Hosts UploaderService in a WCF ServiceHost. The default constructor listens on the local named
 * pipe at ADDRESS, with security off and message limits at their maximum, and adds a metadata
 * exchange endpoint. The other constructor takes any address and binding. Both call
 * UploaderService.Init last, so a missing database makes construction throw.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    public class UploaderServiceHost : ServiceHost
    {
        public const string ADDRESS = "net.pipe://localhost/SelsaRix/UploaderService";

        public UploaderServiceHost()
            : base(typeof(UploaderService), new Uri(ADDRESS))
        {
            var netTcpBinding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
            // Both limits at int.MaxValue let large upload requests through without quota faults.
            netTcpBinding.MaxBufferSize = int.MaxValue;
            netTcpBinding.MaxReceivedMessageSize = Int32.MaxValue;
            AddServiceEndpoint(typeof(IUploaderService), netTcpBinding, string.Empty);

            // Reuses a metadata behavior that is already present, for example one from
            // configuration, and adds one only when none exists.
            var mb = this.Description.Behaviors.Find<ServiceMetadataBehavior>();
            if (mb == null)
            {
                mb = new ServiceMetadataBehavior();
                this.Description.Behaviors.Add(mb);
            }
            mb.MetadataExporter.PolicyVersion = PolicyVersion.Policy15;
            mb.HttpGetEnabled = false;

            // The address is relative, so metadata is served at the pipe address followed by /mex.
            AddServiceEndpoint("IMetadataExchange", MetadataExchangeBindings.CreateMexNamedPipeBinding(), "mex");
            UploaderService.Init();
        }

        /// <summary>
        /// Hosts the service on the given address and binding alone, for a runtime without named
        /// pipes or metadata policy export (Mono).
        /// </summary>
        public UploaderServiceHost(Uri address, Binding binding)
            : base(typeof(UploaderService), address)
        {
            AddServiceEndpoint(typeof(IUploaderService), binding, string.Empty);
            UploaderService.Init();
        }

        protected override void OnClosed()
        {
            base.OnClosed();
        }
    }
}
