/*
 * Declares the service the panel asks for its content, one IServerDocument at a time: the
 * selection or the top running process as data objects, and the data object behind a primitive or
 * a copy of one. Opening, closing and project-change calls, and start and end calls for
 * interactive and global processes, let an implementation keep per-document state that the Is…
 * queries read back. Edits made on a data object go back through the apply and cancel calls, which
 * take the original object, the new object and an action together.
 */
using System;
using System.Collections.Generic;
using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Finds what the panel shows for a document (its running process or its selection, across the
    /// project's documents where the provider allows it) and passes edits back to the providers.
    /// </summary>
    public interface IContentManagementService
    {
        bool IsPrimitiveSelected(object primitive, IServerDocument document);

        void OnClosingDocument(IServerDocument document);

        void OnDocumentProjectChanged(IServerDocument document);

        void OnDocumentOpening(IServerDocument document);

        bool GroupableDocument(IServerDocument document);

        bool SupportsMultiDocumentSelection(IServerDocument document);

        int GetDocumentCountFromSelection(IServerDocument document);

        /// <summary>
        /// Returns the data objects to show for the document. The out parameters report whether a
        /// placement is under way, the count held in selectedBeforeFilerCount, and whether the
        /// content is meant for the new workflow.
        /// </summary>
        IReadOnlyList<IDataObject> GetContentForDocument(IServerDocument document, bool isNewWorkflowAvailable, out bool isPlacing, out int selectedBeforeFilerCount, out bool isForNewWorkflow);

        IDataObject GetTopRunningProcess(IServerDocument document);

        void ApplyChangesFromDataObject(object originalObject, object newObject, Action action);

        void CancelChangesFromDataObject(object originalObject, object newObject, Action action);

        bool IsInGlobalInteractiveProcess(IServerDocument document);

        void InteractiveGlobalProcessEnded(IServerDocument document);

        void InteractiveGlobalProcessStarted(IServerDocument document);

        IDataObject GetDataObjectFromPrimitive(object primitive);

        IDataObject GetDataObjectFromCopyOfPrimitive(object primitive);

        void SetSettingsToDataObject(IDataObject dataObject, Dictionary<string, string> viewSettings);

        void InteractiveProcessStarted(IDataObject dataObject, IServerDocument document);

        void InteractiveProcessEnded(IServerDocument document);

        bool IsInInteractiveProcess(IServerDocument document);
    }
}
