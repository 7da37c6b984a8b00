/*
 * Checks the BomManagerFactory module that the host loads from 005_Melnotro.dll, and how it picks
 * a BOM manager for a document. Documents are scripted host objects whose DM_ServerDocument
 * returns an Owner, a server document that hands out a fixed proxy manager. The tests expect the
 * factory to use the owner's manager when there is one and to create a new ProxyBomManager
 * otherwise. A document without a server document is loaded and then found by path through the
 * client. For comparisons, the source owner's manager is passed to the target owner.
 */
using System;
using System.IO;
using System.Linq;
using DXP;
using Host;
using Interop;
using Melnotro.BOM;
using Melnotro.BOM.Proxy;
using RT_ClientServerInterface;
using RT_Workspace;
using Xunit;

namespace Core.Tests
{
    public class BomManagerFactoryTests
    {
        private static IProxyBomManagerFactory LoadModule()
        {
            var host = new PluginHost();
            object module = host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "005_Melnotro.dll"));
            // The loaded object must be a ServerModule with this name as well as the factory
            // interface.
            Assert.Equal("BomManagerFactory", ((ServerModule)module).ModuleName);
            return (IProxyBomManagerFactory)module;
        }

        private static IDocument Document(IServerDocument serverDocument)
        {
            var document = HostObject.Create<IDocument>();
            HostObject.Answer(document, "DM_ServerDocument", serverDocument);
            return document;
        }

        [Fact]
        public void HostLoadsModuleThatHandsOutOwnedOrNewManagers()
        {
            IProxyBomManagerFactory factory = LoadModule();

            var owned = new ProxyBomManager(null);
            var owner = new Owner(owned);
            Assert.Same(owned, factory.GetManagerForDocument(Document(owner)));

            // A server document that is not an owner gets a new manager rather than the owned one.
            var plain = factory.GetManagerForDocument(Document(HostObject.Create<IServerDocument>()));
            Assert.IsType<ProxyBomManager>(plain);
            Assert.NotSame(owned, plain);
        }

        [Fact]
        public void CompareNeedsTargetProxyOwnerAndSourceManagerOwner()
        {
            IProxyBomManagerFactory factory = LoadModule();
            var compared = new ProxyBomManager(null);
            var target = Document(new Owner(compared));
            var source = Document(new Owner(null));

            Assert.Same(compared, factory.GetManagerForCompareDocuments(target, source));
            // A missing source document, or a target without a server document, throws
            // NullReferenceException rather than returning null.
            Assert.Throws<NullReferenceException>(() => factory.GetManagerForCompareDocuments(target, null));
            Assert.Throws<NullReferenceException>(() => factory.GetManagerForCompareDocuments(Document(null), source));
        }

        [Fact]
        public void UnloadedDocumentIsLoadedAndFoundByPathThroughTheClient()
        {
            var host = new PluginHost();
            var factory = (IProxyBomManagerFactory)host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "005_Melnotro.dll"));
            var owned = new ProxyBomManager(null);
            bool loaded = false;
            var document = HostObject.Create<IDocument>();
            // With no server document, the factory is expected to call DM_LoadDocument and then
            // ask the client for the document at DM_FullPath.
            HostObject.Answer(document, "DM_ServerDocument", (object)null);
            HostObject.Answer(document, "DM_LoadDocument", args => loaded = true);
            HostObject.Answer(document, "DM_FullPath", @"C:\Board\Main.PcbDoc");
            HostObject.Answer(host.Client, "GetDocumentByPath", args => (string)args[0] == @"C:\Board\Main.PcbDoc" ? new Owner(owned) : null);

            Assert.Same(owned, factory.GetManagerForDocument(document));
            Assert.True(loaded);
        }

        /// <summary>
        /// The IBomManagerOwner side always returns a new BomManager, so a source owner always
        /// supplies a manager; GetBomManagerForCompare returns the proxy only when it receives one.
        /// </summary>
        private sealed class Owner : ServerDocument, IProxyBomManagerOwner, IBomManagerOwner
        {
            private readonly IProxyBomManager proxy;

            public Owner(IProxyBomManager proxy) : base(null, "PCB", "Main.PcbDoc") => this.proxy = proxy;

            public IProxyBomManager GetBomManager() => proxy;
            IBomManager IBomManagerOwner.GetBomManager() => new BomManager(null);
            public IProxyBomManager GetBomManagerForCompare(IBomManager sourceManager) => sourceManager != null ? proxy : null;
        }
    }
}
