/*
 * Tracks which documents belong to which project and which interactive processes are running per
 * document, and turns the current selection into data objects for the properties view. Selection
 * is read through the property provider matched to each document's kind. For groupable documents,
 * the selections of the open documents in the same project are merged and keyed by each document's
 * COM hash. Open, project-change and close notifications keep the project registry in step, while
 * the started and ended calls keep a per-document stack of running processes. When a process is
 * running, GetContentForDocument returns that stack's top data object instead of the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using Melnotro.Edp.Classes.Utils;
using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.Server;

internal class ContentManagementService: IContentManagementService
{
    private readonly IDataObjectFactory dataObjectFactory;
    private readonly IHostingInteractionService hostingInteractionService;
    private readonly IPropertyProviderManager propertyProviderManager;
    /// <summary>
    /// One container per project. It is created on demand for a document's project and removed by
    /// OnClosingDocument once it holds no documents.
    /// </summary>
    private readonly Dictionary<IDXPProject, MultiDocumentSameProjectContainer> projectDocumentRegistry = new();
    /// <summary>
    /// Per-document stack of data objects for nested interactive processes; the top entry is the
    /// one shown while placing. Any lookup creates a stack, including read-only queries, and stacks
    /// are discarded only when the document closes.
    /// </summary>
    private readonly Dictionary<IServerDocument, Stack<IDataObject>> runningProcesses = new();
    /// <summary>
    /// Documents currently in a global interactive process. This is a plain list, so starting twice
    /// adds the document twice, and each end removes one entry.
    /// </summary>
    private readonly List<IServerDocument> runningGlobalProcesses = new();

    public ContentManagementService(IDataObjectFactory dataObjectFactory, IHostingInteractionService hostingInteractionService,
        IPropertyProviderManager propertyProviderManager)
    {
        this.dataObjectFactory = dataObjectFactory;
        this.hostingInteractionService = hostingInteractionService;
        this.propertyProviderManager = propertyProviderManager;
    }

    /// <summary>
    /// Asks providers in the manager's order. The first provider that recognizes the primitive
    /// decides the result: if its answer is null, the search stops with null and later providers
    /// are not tried.
    /// </summary>
    private object GetLogicalPrimitiveFromSelectedPrimitive(object primitive)
    {
        object logicalPrim = null;
        foreach (var propertyProvider in propertyProviderManager.Providers)
        {
            if (!propertyProvider.IsPrimitiveRecognized(primitive))
            {
                continue;
            }

            logicalPrim = propertyProvider.GetLogicalPrimitiveFromSelectedPrimitive(primitive);
            if (logicalPrim == null)
            {
                break;
            }
            return logicalPrim;
        }

        return null;
    }


    /// <summary>
    /// True only when the logical form of the primitive, compared by reference, is among the
    /// document's unfiltered selection. For groupable documents that selection spans the whole
    /// project.
    /// </summary>
    public bool IsPrimitiveSelected(object primitive, IServerDocument document)
    {
        var logicalPrim = GetLogicalPrimitiveFromSelectedPrimitive(primitive);
        if (logicalPrim == null)
        {
            return false;
        }

        return GetDocumentSelection(document).Any(p => p == logicalPrim);
    }

    /// <summary>
    /// Drops the document's process stack and its global-process entry, then removes it from its
    /// project container. The container itself is removed once it is empty, so the registry keeps
    /// no project whose documents are all closed.
    /// </summary>
    public void OnClosingDocument(IServerDocument document)
    {
        runningProcesses.Remove(document);
        runningGlobalProcesses.Remove(document);

        var project = hostingInteractionService.GetProjectByServerDocument(document);
        if (project != null)
        {
            if (projectDocumentRegistry.TryGetValue(project, out var projectContainer))
            {
                projectContainer.RemoveDocument(document);
                if (projectContainer.Documents.Count() == 0)
                {
                    projectDocumentRegistry.Remove(project);
                }
            }
        }
    }

    /// <summary>
    /// Returns null when the host reports no project for the document; otherwise returns the
    /// existing container or registers a new empty one. Callers that get here only for groupable
    /// documents always get a container, because GroupableDocument requires a project.
    /// </summary>
    private MultiDocumentSameProjectContainer GetOrCreateProjectContainerForDocument(IServerDocument document)
    {
        MultiDocumentSameProjectContainer container = null;

        var project = hostingInteractionService.GetProjectByServerDocument(document);

        if (project != null)
        {
            if (!projectDocumentRegistry.TryGetValue(project, out container))
            {
                projectDocumentRegistry.Add(project, new MultiDocumentSameProjectContainer());
            }

            container = projectDocumentRegistry[project];
        }

        return container;
    }

    /// <summary>
    /// Moves the document to its new project's container. It is first removed from every container,
    /// because its old project is not known here, then added to the container for its current
    /// project, if it has one. Documents whose kind has no provider are ignored.
    /// </summary>
    public void OnDocumentProjectChanged(IServerDocument document)
    {
        var documentKind = document.GetKind();
        if (propertyProviderManager.GetProviderByDocumentKind(documentKind) is not null)
        {
            foreach (var projectContainer in projectDocumentRegistry.Values)
            {
                projectContainer.RemoveDocument(document);
            }

            var container = GetOrCreateProjectContainerForDocument(document);
            container?.AddDocument(document);
        }
    }

    /// <summary>
    /// Registers only documents whose kind has a property provider. Asking for the provider may
    /// load its plugin on first use.
    /// </summary>
    public void OnDocumentOpening(IServerDocument document)
    {
        var documentKind = document.GetKind();
        if (propertyProviderManager.GetProviderByDocumentKind(documentKind) is not null)
        {
            var container = GetOrCreateProjectContainerForDocument(document);
            container?.AddDocument(document);
        }
    }

    /// <summary>
    /// Flat form used by IsPrimitiveSelected. It reads objects from one document, or from every
    /// groupable, not-closing document in the project container, and drops filtered entries at the
    /// end.
    /// </summary>
    private IEnumerable<object> GetDocumentSelection(IServerDocument document)
    {
        var filteredObjects = new List<FilteredObject>();
        if (!GroupableDocument(document))
        {
            filteredObjects = ReadDocumentSelectionFromProvider(document).ToList();
        }
        else
        {
            var container = GetOrCreateProjectContainerForDocument(document);
            foreach (var projectDocument in container.Documents)
            {
                if (!GroupableDocument(projectDocument) || projectDocument.GetBeingClosed())
                {
                    continue;
                }

                filteredObjects.AddRange(ReadDocumentSelectionFromProvider(projectDocument));
            }
        }

        // When nothing was read, the provider may supply a placeholder object standing for an
        // empty selection; its added count is discarded here.
        var addedEmptyObject = !filteredObjects.Any();
        if (addedEmptyObject)
        {
            var emptyObject = GetEmptySelectionObjectFromProvider(document, out int count);
            if (emptyObject != null)
            {
                filteredObjects.Add(new FilteredObject(emptyObject, false));
            }
        }

        return filteredObjects.Where(s => !s.Filtered).Select(o => o.Obj);
    }

    /// <summary>
    /// Gathers the same objects as GetDocumentSelection but keeps filtered entries and groups them
    /// by document COM hash, so each data object can later be tagged with the document it came
    /// from. emptySelectionAddedCount is the provider's placeholder count when the result would
    /// otherwise be empty, and zero otherwise.
    /// </summary>
    private Dictionary<long, List<FilteredObject>> GetDocumentSelectionGrouped(IServerDocument document, out int emptySelectionAddedCount)
    {
        emptySelectionAddedCount = 0;
        var selection = new Dictionary<long, List<FilteredObject>>();

        if (!GroupableDocument(document))
        {
            var objects = ReadDocumentSelectionFromProvider(document).ToList();
            if (objects.Any())
            {
                var hash = document.GetComObjectHashCode();
                selection.Add(hash, objects);
            }
        }
        else
        {
            var container = GetOrCreateProjectContainerForDocument(document);

            // Hidden documents are removed first, so only shown documents contribute from the
            // container. Hidden project documents are then read separately below and re-added only
            // if they contribute a selection.
            RemoveHiddenDocumentsFromContainer(container);

            foreach (var projectDocument in container.Documents)
            {
                AddDocumentSelection(selection, projectDocument);
            }

            // Walks the project's logical documents to find ones that are open but hidden. A
            // hidden document with a non-empty selection joins the container, and the cleanup
            // above removes it again on the next call unless it is shown by then.
            foreach (var hiddenProjectDocument in GetHiddenProjectDocuments(document))
            {
                var isSelectionAdded = AddDocumentSelection(selection, hiddenProjectDocument);
                if (isSelectionAdded)
                {
                    container.AddDocument(hiddenProjectDocument);
                }
            }
        }

        var addedEmptyObject = !selection.Any();
        if (addedEmptyObject)
        {
            var emptyObject = GetEmptySelectionObjectFromProvider(document, out emptySelectionAddedCount);
            if (emptyObject != null)
            {
                var hash = document.GetComObjectHashCode();
                selection.Add(hash, new List<FilteredObject> { new(emptyObject, false) });
            }
        }

        return selection;
    }

    private void RemoveHiddenDocumentsFromContainer(MultiDocumentSameProjectContainer container)
    {
        // Materialized with ToList before removing, so the container's document collection is not
        // changed while it is being enumerated.
        var hidden = container.Documents
            .Where(document => !document.GetIsShown())
            .ToList();

        foreach (var document in hidden)
        {
            container.RemoveDocument(document);
        }
    }

    /// <summary>
    /// Lazily yields documents the client has open but not shown. Logical documents with no open
    /// client document are skipped, and nothing is yielded when there is no client.
    /// </summary>
    private IEnumerable<IServerDocument> GetHiddenProjectDocuments(IServerDocument document)
    {
        var project = hostingInteractionService.GetProjectByServerDocument(document);
        if (project == null)
        {
            yield break;
        }

        for (var index = 0; index < project.DM_LogicalDocumentCount(); index++)
        {
            var logicalDocument = project.DM_LogicalDocuments(index);
            var currentDoc = DXP.GlobalVars.Client?.GetDocumentByPath(logicalDocument.DM_FullPath());

            if (currentDoc is { } && !currentDoc.GetIsShown())
            {
                yield return currentDoc;
            }
        }
    }

    /// <summary>
    /// Appends the document's selection under its COM hash. Returns true only when the document
    /// contributed at least one object; documents that are not groupable or are being closed are
    /// skipped before reading. Two documents with the same hash share one list.
    /// </summary>
    private bool AddDocumentSelection(IDictionary<long, List<FilteredObject>> selection, IServerDocument document)
    {
        if (!GroupableDocument(document) || document.GetBeingClosed())
        {
            return false;
        }

        var filteredObjects = ReadDocumentSelectionFromProvider(document).ToList();
        if (!filteredObjects.Any())
        {
            return false;
        }

        var hash = document.GetComObjectHashCode();
        if (!selection.ContainsKey(hash))
        {
            selection.Add(hash, new List<FilteredObject>());
        }

        selection[hash]?.AddRange(filteredObjects);
        return true;
    }

    /// <summary>
    /// Delegates to the document's provider. With no document or no provider, the result is null
    /// and the count stays zero.
    /// </summary>
    private object GetEmptySelectionObjectFromProvider(IServerDocument document, out int emptySelectionAddedCount)
    {
        emptySelectionAddedCount = 0;
        if (document != null)
        {
            var provider = GetProviderByServerDocument(document);
            if (provider != null)
            {
                return provider.GetEmptySelectionObject(document, out emptySelectionAddedCount);
            }
        }

        return null;
    }

    /// <summary>
    /// Never returns null: a missing document or provider gives an empty list, and a null answer
    /// from the provider becomes an empty array.
    /// </summary>
    private IEnumerable<FilteredObject> ReadDocumentSelectionFromProvider(IServerDocument document)
    {
        IEnumerable<FilteredObject> filteredObjects = new List<FilteredObject>();
        if (document != null)
        {
            var provider = GetProviderByServerDocument(document);
            if (provider != null)
            {
                filteredObjects = provider.ReadSelectionFromDocumentExplicit(document);
            }
        }

        return filteredObjects ?? Array.Empty<FilteredObject>();
    }

    /// <summary>
    /// Converts the grouped selection into data objects tagged with their document hash; filtered
    /// entries are kept only when the selection is set for the new workflow.
    /// selectedBeforeFilerCount counts every entry that produced a data object, filtered or not,
    /// minus the provider's placeholder count. For example, three objects with one filtered and no
    /// new workflow give two data objects and a count of three. A lone placeholder with an added
    /// count of 1 gives one data object and a count of 0.
    /// </summary>
    private IReadOnlyList<IDataObject> GetSelectionForDocument(IServerDocument document, bool isNewWorkflowAvailable, out int selectedBeforeFilerCount, out bool isForNewWorkflow)
    {
        var dataObjects = new List<IDataObject>();
        selectedBeforeFilerCount = 0;
        int emptySelectionAddedCount = 0;
        isForNewWorkflow = false;
        if (document != null)
        {
            var selection = GetDocumentSelectionGrouped(document, out emptySelectionAddedCount);
            if (isNewWorkflowAvailable)
            {
                // Only unfiltered objects decide whether the new workflow applies.
                var selectedObjects = selection.SelectMany(d => d.Value).Where(filteredObj => !filteredObj.Filtered).Select(filteredObj => filteredObj.Obj);
                isForNewWorkflow = DataStorage.Instance.IsSelectionSetForNewWorkflow(selectedObjects, document.GetKind());
            }

            foreach (var hash in selection.Keys)
            {
                foreach (var filteredObj in selection[hash])
                {
                    // Every entry is converted, even one that will be dropped, because the count
                    // below includes filtered entries that convert successfully.
                    var dataObject = dataObjectFactory.CreateDataObjectFromExternalObject(filteredObj.Obj);
                    if (isForNewWorkflow || !filteredObj.Filtered)
                    {
                        if (dataObject != null)
                        {
                            dataObject.DocumentHash = hash;
                            dataObjects.Add(dataObject);
                        }
                    }

                    if (dataObject != null)
                    {
                        selectedBeforeFilerCount++;
                    }
                }
            }
        }

        selectedBeforeFilerCount -= emptySelectionAddedCount;
        return dataObjects;
    }

    /// <summary>
    /// A document is groupable when its provider exists, supports multi-document selection and
    /// reports MultiplePrimitives mode for it, and the document belongs to a project that is not
    /// the free-documents project. Only then is selection merged across the project.
    /// </summary>
    public bool GroupableDocument(IServerDocument document)
    {
        var project = hostingInteractionService.GetProjectByServerDocument(document);
        var propertyProvider = GetProviderByServerDocument(document);

        if (propertyProvider is null)
        {
            return false;
        }

        var selectionMode = propertyProvider.GetDocumentSelectionMode(document);

        return SupportsMultiDocumentSelection(propertyProvider, document) && selectionMode == DocumentSelectionMode.MultiplePrimitives && project != null && !hostingInteractionService.IsFreeDocumentsProject(project);
    }

    public bool SupportsMultiDocumentSelection(IServerDocument document)
    {
        if (document == null)
        {
            return false;
        }

        var propertyProvider = GetProviderByServerDocument(document);
        return propertyProvider!=null && SupportsMultiDocumentSelection(propertyProvider, document);
    }

    /// <summary>
    /// A non-groupable document always counts as one. For groupable ones, each groupable document
    /// in the project container with at least one unfiltered object counts once; unlike the
    /// selection readers, documents being closed are not skipped here.
    /// </summary>
    public int GetDocumentCountFromSelection(IServerDocument document)
    {
        var count = 0;
        if (GroupableDocument(document))
        {
            var container = GetOrCreateProjectContainerForDocument(document);
            foreach (var projectDocument in container.Documents)
            {
                if (GroupableDocument(projectDocument))
                {
                    var filteredObjects = ReadDocumentSelectionFromProvider(projectDocument);
                    if (filteredObjects.Any(s => !s.Filtered))
                    {
                        count++;
                    }
                }
            }
        }
        else
        {
            count = 1;
        }

        return count;
    }

    /// <summary>
    /// A running interactive process takes precedence: its top data object is returned alone, with
    /// isPlacing set and a count of 1, and the new-workflow flag is checked against that object.
    /// Otherwise the current selection is returned as built by GetSelectionForDocument.
    /// </summary>
    public IReadOnlyList<IDataObject> GetContentForDocument(IServerDocument document, bool isNewWorkflowAvailable, out bool isPlacing, out int selectedBeforeFilerCount,
        out bool isForNewWorkflow)
    {
        isForNewWorkflow = false;
        isPlacing = false;
        IReadOnlyList<IDataObject> dataObjects;
        var runningProcess = GetTopRunningProcess(document);
        if (runningProcess != null)
        {
            dataObjects = new[] {runningProcess};
            selectedBeforeFilerCount = 1;
            isPlacing = true;
            if (isNewWorkflowAvailable)
            {
                isForNewWorkflow = DataStorage.Instance.IsDefinedForNewWorkflow(runningProcess, document.GetKind());
            }
        }
        else
        {
            dataObjects = GetSelectionForDocument(document, isNewWorkflowAvailable, out selectedBeforeFilerCount, out isForNewWorkflow);
        }

        return dataObjects;
    }

    /// <summary>
    /// Returns null when nothing is running. The lookup also creates an empty stack for the
    /// document if it had none.
    /// </summary>
    public IDataObject GetTopRunningProcess(IServerDocument document)
    {
        var stack = GetProcessStackForDocument(document);
        if (stack.Count > 0)
        {
            return stack.Peek();
        }

        return null;
    }

    /// <summary>
    /// Only factories implementing IDialogDataObjectFactory take part. With any other factory the
    /// call does nothing, and the action is not invoked here.
    /// </summary>
    public void ApplyChangesFromDataObject(object originalObject, object newObject, Action action)
    {
        if (dataObjectFactory is IDialogDataObjectFactory dialogDataObjectFactory)
        {
            dialogDataObjectFactory.ApplyChangesFromDataObject(originalObject, newObject, action);
        }
    }

    public void CancelChangesFromDataObject(object originalObject, object newObject, Action action)
    {
        if (dataObjectFactory is IDialogDataObjectFactory dialogDataObjectFactory)
        {
            dialogDataObjectFactory.CancelChangesFromDataObject(originalObject, newObject, action);
        }
    }

    public bool IsInGlobalInteractiveProcess(IServerDocument document)
    {
        return runningGlobalProcesses.Contains(document);
    }

    public void InteractiveGlobalProcessEnded(IServerDocument document)
    {
        runningGlobalProcesses.Remove(document);
    }

    public void InteractiveGlobalProcessStarted(IServerDocument document)
    {
        runningGlobalProcesses.Add(document);
    }

    public IDataObject GetDataObjectFromPrimitive(object primitive)
    {
        return dataObjectFactory.CreateDataObjectFromExternalObject(primitive);
    }

    /// <summary>
    /// Returns null when the factory does not implement IDialogDataObjectFactory.
    /// </summary>
    public IDataObject GetDataObjectFromCopyOfPrimitive(object primitive)
    {
        return (dataObjectFactory as IDialogDataObjectFactory)?.CreateDataObjectFromCopyOfExternalObject(primitive);
    }

    public void SetSettingsToDataObject(IDataObject dataObject, Dictionary<string, string> viewSettings)
    {
        if(dataObjectFactory is IDialogDataObjectFactoryEx dataObjectFactoryEx)
        {
            dataObjectFactoryEx.SetSettingsToDataObject(dataObject, viewSettings);
        }
    }

    /// <summary>
    /// Processes nest: each start pushes and InteractiveProcessEnded pops the latest, so starts and
    /// ends pair in reverse order.
    /// </summary>
    public void InteractiveProcessStarted(IDataObject dataObject, IServerDocument document)
    {
        var stack = GetProcessStackForDocument(document);
        stack.Push(dataObject);
    }

    private Stack<IDataObject> GetProcessStackForDocument(IServerDocument document)
    {
        Stack<IDataObject> stack = null;
        if (!runningProcesses.TryGetValue(document, out stack))
        {
            stack = new Stack<IDataObject>();
            runningProcesses.Add(document, stack);
        }

        return stack;
    }

    /// <summary>
    /// Ending when no process is running changes nothing.
    /// </summary>
    public void InteractiveProcessEnded(IServerDocument document)
    {
        var stack = GetProcessStackForDocument(document);
        if (stack.Count > 0)
        {
            stack.Pop();
        }
    }

    public bool IsInInteractiveProcess(IServerDocument document)
    {
        // GetProcessStackForDocument never returns null, so this is a plain count check.
        return GetProcessStackForDocument(document)?.Count > 0;
    }

    private bool SupportsMultiDocumentSelection(IPropertyProvider propertyProvider, RT_ClientServerInterface.IServerDocument document)
    {
        return propertyProvider != null && propertyProvider.SupportsMultiDocumentSelection(document);
    }

    /// <summary>
    /// A null document gives a null kind, which the manager maps to no provider.
    /// </summary>
    private IPropertyProvider GetProviderByServerDocument(RT_ClientServerInterface.IServerDocument document)
    {
        return propertyProviderManager.GetProviderByDocumentKind(document?.GetKind());
    }
}
