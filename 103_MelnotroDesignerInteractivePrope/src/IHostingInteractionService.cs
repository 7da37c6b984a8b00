using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    ///     It gives ability to IPP to interact with new Hosting:
    ///     1) Path to resources for Property Provider;
    ///     2) Command handlers;
    ///     3) etc.
    /// </summary>
    public interface IHostingInteractionService
    {
        IServerDocument GetActiveDocument();
        /// <summary>
        /// Maps a document to its project; use with the free-documents checks below.
        /// </summary>
        IDXPProject GetProjectByServerDocument(IServerDocument serverDocument);
        bool IsFreeDocumentsProject(IDXPProject project);
        bool IsFreeDocument(IServerDocument serverDocument);

        /// <summary>
        ///     Gets only active documents from active focused project
        /// </summary>
        /// <returns>Enumerable of active server documents</returns>
        IEnumerable<IServerDocument> GetActiveDocumentsByFocusedProject();
        /// <summary>
        /// Takes the WPF KeyEventArgs directly; the bool reports the outcome to the caller.
        /// </summary>
        bool PassKeyToClient(KeyEventArgs key);
    }
}
