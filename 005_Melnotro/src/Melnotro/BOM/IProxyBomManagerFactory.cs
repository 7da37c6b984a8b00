using Melnotro.BOM.Proxy;
using System.Runtime.InteropServices;
using IDocument = RT_Workspace.IDocument;
using IProject = RT_Workspace.IProject;

namespace Melnotro.BOM
{
    /// <summary>
    ///     Defines the interface for a factory of <see cref="IProxyBomManager" /> objects.
    /// </summary>
    [Guid("F34B66A3-D736-43E9-887A-AE5829365305")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IProxyBomManagerFactory
    {
        /// <summary>
        ///     Gets the <see cref="IProxyBomManager" /> for project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns>The <see cref="IProxyBomManager" /> for project.</returns>
        IProxyBomManager GetManagerForProject(IProject project);

        /// <summary>
        ///     Gets the <see cref="IProxyBomManager" /> for project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="pcbDocument">The PCB document.</param>
        /// <returns>The <see cref="IProxyBomManager" /> for project.</returns>
        IProxyBomManager GetManagerForProjectPcb(IProject project, IDocument pcbDocument);

        /// <summary>
        ///     Gets the <see cref="IProxyBomManager" /> for document.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns>The <see cref="IProxyBomManager" /> for document.</returns>
        IProxyBomManager GetManagerForDocument(IDocument document);

        /// <summary>
        ///     Gets the <see cref="IProxyBomManager" /> for document.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="pcbDocument">The PCB document.</param>
        /// <returns>The <see cref="IProxyBomManager" /> for document.</returns>
        IProxyBomManager GetManagerForDocumentPcb(IDocument document, IDocument pcbDocument);

        /// <summary>
        ///     Gets <see cref="IProxyBomManager" /> to compare targer document with source document.
        /// </summary>
        /// <param name="targetDocument">The target compare document.</param>
        /// <param name="sourceDocument">The source compare document.</param>
        /// <returns>The <see cref="IProxyBomManager" /> for document.</returns>
        IProxyBomManager GetManagerForCompareDocuments(IDocument targetDocument, IDocument sourceDocument);
    }
}
