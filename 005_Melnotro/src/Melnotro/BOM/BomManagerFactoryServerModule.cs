/*
 * Provides a server module named "BomManagerFactory" that passes every proxy BOM manager request
 * to the shared BomManagerFactory singleton. Each of the five IProxyBomManagerFactory methods
 * hands its arguments straight through and returns the singleton's result, so document loading,
 * owner lookup and the compare exception all happen there.
 */
using System.Runtime.InteropServices;
using Melnotro.BOM;
using Melnotro.BOM.Proxy;
using DXP;
using RT_ClientServerInterface;
using IDocument = RT_Workspace.IDocument;
using IProject = RT_Workspace.IProject;

namespace Melnotro.BOM
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    internal sealed class BomManagerFactoryServerModule : ServerModule, IProxyBomManagerFactory
    {
        public const string ServerName = "BomManagerFactory";

        /// <summary>
        /// Reading Instance creates the singleton lazily on first use, which also registers the
        /// export formats. The "as" cast works because BomManagerFactory implements both factory
        /// interfaces.
        /// </summary>
        private readonly IProxyBomManagerFactory bomManagerFactory =
            BomManagerFactory.Instance as IProxyBomManagerFactory;
    
        public BomManagerFactoryServerModule()
            : base(ServerName) 
        {
        }

        /// <summary>
        /// Returns null for every kind and file name, so this module creates no documents of its
        /// own.
        /// </summary>
        protected override IServerDocument NewDocumentInstance(string argKind, string argFileName)
        {
            return null;
        }

        /// <summary>
        /// These are explicit implementations, so callers reach them only through an
        /// IProxyBomManagerFactory reference.
        /// </summary>
        IProxyBomManager IProxyBomManagerFactory.GetManagerForDocument(IDocument document) =>
            bomManagerFactory.GetManagerForDocument(document);

        IProxyBomManager IProxyBomManagerFactory.GetManagerForDocumentPcb(IDocument document, IDocument pcbDocument) =>
            bomManagerFactory.GetManagerForDocumentPcb(document, pcbDocument);

        IProxyBomManager IProxyBomManagerFactory.GetManagerForProject(IProject project) =>
            bomManagerFactory.GetManagerForProject(project);

        IProxyBomManager IProxyBomManagerFactory.GetManagerForProjectPcb(IProject project, IDocument pcbDocument) =>
            bomManagerFactory.GetManagerForProjectPcb(project, pcbDocument);

        IProxyBomManager IProxyBomManagerFactory.GetManagerForCompareDocuments(IDocument targetDocument,
            IDocument sourceDocument) =>
            bomManagerFactory.GetManagerForCompareDocuments(targetDocument, sourceDocument);
    }
}
