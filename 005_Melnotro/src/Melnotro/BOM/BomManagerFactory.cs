using Melnotro.BOM.Proxy;
using Melnotro.BOM.Repository;
using Melnotro.SystemBOM.Repository;
using RT_ClientServerInterface;
using RT_Workspace;
using System;
using System.Collections.Generic;

namespace Melnotro.BOM
{
    /// <summary>
    /// Singleton factory serving both the managed IBomManagerFactory and the COM-facing
    /// IProxyBomManagerFactory.
    /// </summary>
    public sealed class BomManagerFactory : IBomManagerFactory, IProxyBomManagerFactory
    {
        private BomManagerFactory()
        {
            // The export plug-in's formats, which the managers handed out here export by name.
            Export.BomExportFormats.Register();
        }

        /// <summary>
        ///     Gets the instance of the <see cref="IBomManagerFactory" />.
        /// </summary>
        public static IBomManagerFactory Instance => FactoryInstance.Value;

        /// <summary>
        ///     Gets the <see cref="IBomManager" /> for project.
        /// </summary>
        IBomManager IBomManagerFactory.GetManagerForProject(IProject project) => GetManager(project);

        /// <summary>
        ///     Gets the <see cref="IBomManager" /> for project.
        /// </summary>
        IBomManager IBomManagerFactory.GetManagerForProjectPcb(IProject project, IDocument pcbDocument) =>
            GetManager(project, pcbDocument);

        /// <summary>
        ///     Gets the <see cref="IBomManager" /> for document.
        ///     It returns existing <see cref="IBomManager"/> if that is owned by the <see cref="IDocument"/>.
        ///     Otherwise, it returns default <see cref="IBomManager"/>.
        /// </summary>
        IBomManager IBomManagerFactory.GetManagerForDocument(IDocument document) =>
            GetOwnedManager(document) ?? GetManager(document);

        /// <summary>
        ///     Gets the <see cref="IBomManager" /> for document.
        ///     It returns existing <see cref="IBomManager"/> if that is owned by the <see cref="IDocument"/>.
        ///     Otherwise, it returns default <see cref="IBomManager"/>.
        /// </summary>
        IBomManager IBomManagerFactory.GetManagerForDocumentPcb(IDocument document, IDocument pcbDocument) =>
            GetOwnedManager(document) ?? GetManager(document, pcbDocument);

        /// <summary>
        /// Wraps the two managers without checking either for null.
        /// </summary>
        public IBomManager GetManagerForCompare(IBomManager targetManager, IBomManager sourceManager,
            IEnumerable<string> compareParameters) =>
            new BomCompareManager(targetManager, sourceManager, compareParameters);

        /// <summary>
        ///     Get <see cref="IBomManager" /> for the system BOM document.
        /// </summary>
        public IBomManager GetManagerForSystemBomDocument(string systemBomFileName, IDocument document) =>
            GetManager(new SystemBomRepository(systemBomFileName, document));

        /// <summary>
        ///     Gets the <see cref="IProxyBomManager" /> for project.
        /// </summary>
        IProxyBomManager IProxyBomManagerFactory.GetManagerForProject(IProject project) =>
            new ProxyBomManager(GetManager(project));

        /// <summary>
        ///     Gets the <see cref="IProxyBomManager" /> for project.
        /// </summary>
        IProxyBomManager IProxyBomManagerFactory.GetManagerForProjectPcb(IProject project, IDocument pcbDocument) =>
            new ProxyBomManager(GetManager(project, pcbDocument));

        /// <summary>
        ///     Gets the <see cref="IProxyBomManager" /> for document.
        ///     It returns existing <see cref="IBomManager"/> if that is owned by the <see cref="IDocument"/>.
        ///     Otherwise, it returns default <see cref="IBomManager"/>.
        /// </summary>
        IProxyBomManager IProxyBomManagerFactory.GetManagerForDocument(IDocument document) =>
            GetOwnedProxyManager(document) ?? new ProxyBomManager(GetManager(document));

        /// <summary>
        ///     Gets the <see cref="IProxyBomManager" /> for document.
        ///     It returns existing <see cref="IBomManager"/> if that is owned by the <see cref="IDocument"/>.
        ///     Otherwise, it returns default <see cref="IBomManager"/>.
        /// </summary>
        IProxyBomManager IProxyBomManagerFactory.GetManagerForDocumentPcb(IDocument document, IDocument pcbDocument) =>
            GetOwnedProxyManager(document) ?? new ProxyBomManager(GetManager(document, pcbDocument));

        /// <summary>
        ///     Gets <see cref="IBomManager" /> to compare targer document with source document.
        /// </summary>
        IProxyBomManager IProxyBomManagerFactory.GetManagerForCompareDocuments(IDocument targetDocument,
            IDocument sourceDocument)
        {
            // The target must be a server document that owns a proxy manager, and the source must
            // own a plain manager.
            var targetBomOwner = GetProxyBomManagerOwner(targetDocument);
            var sourceBomManager = GetOwnedManager(sourceDocument);

            // If either document is null, fails to resolve, or owns no manager, nothing is built.
            if (targetBomOwner != null && sourceBomManager != null)
            {
                return targetBomOwner.GetBomManagerForCompare(sourceBomManager);
            }

            // Throws NullReferenceException instead of returning null, so COM callers receive a
            // failure rather than an empty result.
            throw new NullReferenceException("Fail to get bom manager owner");
        }

        /// <summary>
        /// Yields null when the document is null, unresolved, or its server document is not a proxy
        /// owner; callers then fall back to a new manager.
        /// </summary>
        private static IProxyBomManager GetOwnedProxyManager(IDocument document) =>
            GetServerDocument(document) is IProxyBomManagerOwner managerOwner
                ? managerOwner.GetBomManager()
                : null;

        /// <summary>
        /// Same lookup as above for the managed interface; null means no owned manager exists.
        /// </summary>
        private static IBomManager GetOwnedManager(IDocument document) =>
            GetServerDocument(document) is IBomManagerOwner managerOwner
                ? managerOwner.GetBomManager()
                : null;

        /// <summary>
        /// Resolves the in-memory server document behind a workspace document, or null.
        /// </summary>
        private static IServerDocument GetServerDocument(IDocument document)
        {
            // Null input short-circuits, so every owned-manager lookup tolerates a null document.
            if (document == null) return null;

            // Loading first, because an unloaded document may have no server document to return.
            if (!document.DM_DocumentIsLoaded())
                document.DM_LoadDocument();

            // Falls back to finding the document by full path through the global client; that
            // client may itself be null.
            return document.DM_ServerDocument() ?? DXP.GlobalVars.Client?.GetDocumentByPath(document.DM_FullPath());
        }

        /// <summary>
        /// pcbDocument defaults to null, so the project overload builds a repository without a
        /// board layout.
        /// </summary>
        private static IBomManager GetManager(IProject project, IDocument pcbDocument = null) =>
            GetManager(new BomRepository(project, pcbDocument));

        private static IBomManager GetManager(IDocument document, IDocument pcbDocument = null) =>
            GetManager(new BomRepository(document, pcbDocument));

        /// <summary>
        /// Every call builds a fresh manager; only owned managers are ever reused.
        /// </summary>
        private static IBomManager GetManager(IBomRepository repository) =>
            new BomManager(repository);

        private static IProxyBomManagerOwner GetProxyBomManagerOwner(IDocument document) =>
            GetServerDocument(document) as IProxyBomManagerOwner;

        /// <summary>
        /// Lazy with the default thread-safe mode constructs the single instance once on first
        /// access.
        /// </summary>
        private static readonly Lazy<IBomManagerFactory> FactoryInstance =
            new Lazy<IBomManagerFactory>(() => new BomManagerFactory());
    }
}
