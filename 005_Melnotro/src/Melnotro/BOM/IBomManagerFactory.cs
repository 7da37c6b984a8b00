using Melnotro.BOM.Proxy;
using RT_Workspace;
using System.Collections.Generic;


namespace Melnotro.BOM
{
    /// <summary>
    ///     Defines the interface for a factory of <see cref="IBomManager" /> objects.
    /// </summary>
    public interface IBomManagerFactory
    {
        /// <summary>
        ///     Gets the <see cref="IBomManager" /> for project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns>The <see cref="IBomManager" /> for project.</returns>
        IBomManager GetManagerForProject(IProject project);

        /// <summary>
        ///     Gets the <see cref="IBomManager" /> for project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="pcbDocument">The PCB document.</param>
        /// <returns>The <see cref="IBomManager" /> for project.</returns>
        IBomManager GetManagerForProjectPcb(IProject project, IDocument pcbDocument);

        /// <summary>
        ///     Gets the <see cref="IBomManager" /> for document.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns>The <see cref="IBomManager" /> for document.</returns>
        IBomManager GetManagerForDocument(IDocument document);

        /// <summary>
        ///     Gets the <see cref="IBomManager" /> for document.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="pcbDocument">The PCB document.</param>
        /// <returns>The <see cref="IBomManager" /> for document.</returns>
        IBomManager GetManagerForDocumentPcb(IDocument document, IDocument pcbDocument);

        /// <summary>
        /// Get <see cref="IBomManager" /> for comparing two BOM.
        /// </summary>
        /// <param name="targetManager">The BOM manager to be compared with the source.</param>
        /// <param name="sourceManager">The BOM manager to compare.</param>
        /// <param name="compareParameters">The parameters to compare.</param>
        IBomManager GetManagerForCompare(IBomManager targetManager, IBomManager sourceManager,
            IEnumerable<string> compareParameters);

        /// <summary>
        ///     Get <see cref="IBomManager" /> for the system BOM document.
        /// </summary>
        /// <param name="systemBomFileName">The system BOM file name.</param>
        /// <param name="document">The target document.</param>
        /// <returns>The <see cref="IBomManager" /> for document.</returns>
        IBomManager GetManagerForSystemBomDocument(string systemBomFileName, IDocument document);
    }
}
