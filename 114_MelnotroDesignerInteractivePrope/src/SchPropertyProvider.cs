/*
 * Connects the schematic server to the interactive properties panel. Typed notifications arrive
 * per document. The class keeps per-document flags for selection changes, primitive changes,
 * pointer processes and current-component changes, and uses them to decide when the view
 * representation service should update, reset or present a view. It reads selections from SCH and
 * SCHLIB documents, marks objects that the inspector selection filter rejects and drops
 * duplicates. Document and library scope preferences are read and written through a lazily
 * resolved static server interface. Full updates are deferred to the WPF dispatcher, and instance
 * flags stop a second update from being queued or run while one is in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Melnotro.Designer.InteractiveProperties.Common.Implementation.Converters;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers;
using InteractiveProperties.Providers.SCH.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using EDP.Common.Notifications;
using SCH;
using SCHInterfaces;
using Rt_Schematic;
using rt_basic;
using RT_ClientServerInterface;
using RT_InteractiveProcess;
using RT_SafeInterfaceList;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH
{
    /// <summary>
    /// The dictionaries hold per-document state keyed by the document instance, and a missing key
    /// reads as false. The bool fields are single values shared by every document this provider
    /// serves.
    /// </summary>
    public class SchPropertyProvider : BasePropertyProvider, IPropertyProvider, ISchPropertyProvider
    {
        /// <summary>
        /// ResumeInteractiveProcess looks up the document view with this name and resumes it only
        /// if that view implements IPauseResume.
        /// </summary>
        private const string GraphicalEditorViewName = "SchGraphicalEditor";
        /// <summary>
        /// GetObjectByTargetObjectString lowercases its input before comparing against this, so the
        /// constant must stay lowercase to ever match.
        /// </summary>
        private const string TargetObjectDocument = "document";
        /// <summary>
        /// Static, so the resolved server interface is shared by all provider instances. It is
        /// filled on first access through SchIntf.
        /// </summary>
        private static ISch_ServerInterface schIntf;
        /// <summary>
        /// Set to true by every graphical-object notification (code 2), even when the panel is
        /// hidden. It is cleared when code 6 or code 34 triggers a selection refresh.
        /// </summary>
        private readonly Dictionary<IServerDocument, bool> documentPrimitiveChanged = new Dictionary<IServerDocument, bool>();
        /// <summary>
        /// While true for a document, the interactive process codes 368 and 369 are ignored for it.
        /// Code 371 sets it and code 372 clears it.
        /// </summary>
        private readonly Dictionary<IServerDocument, bool> documentPointerProcessOngoing = new Dictionary<IServerDocument, bool>();

        /// <summary>
        /// Set by code 49. The next FullUpdate then presents the library's current component
        /// instead of refreshing the selection, and IsExplicitlyEditingObjectProperties reports it.
        /// </summary>
        private readonly Dictionary<IServerDocument, bool> documentSchCurrentComponentSelectionChanges =
            new Dictionary<IServerDocument, bool>();

        private readonly ISchDataObjectFactory dataObjectFactory;
        private readonly ISchViewProvider schViewProvider;
        private readonly IViewRepresentationService viewRepresentationService;
        /// <summary>
        /// Set by FullUpdate and consumed by RunUpdate, which then calls UpdateSelectionView
        /// instead of only UpdateCurrentView.
        /// </summary>
        private bool isFullUpdatedRequested;
        /// <summary>
        /// Set by code 48 and cleared in the finally block of the next code 4 or 45. This makes
        /// exactly one following full update skip a SCHLIB document.
        /// </summary>
        private bool isUnitsChanging;
        /// <summary>
        /// True while a dispatcher callback from FullUpdate is pending. It stops a second callback
        /// from being queued and makes the code 2 path skip its immediate RunUpdate.
        /// </summary>
        private bool isUpdateUiQueued;
        /// <summary>
        /// True only while UpdateSelectionView runs. RunUpdate does nothing while it is set.
        /// </summary>
        private bool selectionUpdating;
        /// <summary>
        /// While true, ProcessNotification discards every notification.
        /// </summary>
        private bool suspendNotification;

        public SchPropertyProvider(ISchDataObjectFactory dataObjectFactory, ISchViewProvider schViewProvider,
            IViewRepresentationService viewRepresentationService)
        {
            this.dataObjectFactory = dataObjectFactory;
            this.schViewProvider = schViewProvider;
            this.viewRepresentationService = viewRepresentationService;

            // Runs after the three fields are assigned, so anything Initialize calls back on this
            // provider sees them set.
            schViewProvider.Initialize(this);
        }

        /// <summary>
        /// The ??= assignment keeps the first non-null result. If the module lookup yields null or
        /// another type, the as-cast gives null and the next access tries again.
        /// </summary>
        private static ISch_ServerInterface SchIntf => schIntf ??= DXP.GlobalVars.Client.GetServerModuleByName("SCH") as ISch_ServerInterface;

        public override string Id => "SCH";
        public override string ServerName => "SCH";

        public override bool IsDialogSupported()
        {
            // Returns false when preferences are unavailable. Otherwise the dialog is supported
            // only when a double click does not run the inspector.
            var preferences = SchIntf.GetState_SchPreferences();
            return preferences != null && !preferences.Get_DoubleClickRunsInspector();
        }

        public override ValueConverterRegistry GetValueConverterRegistry()
        {
            // A new registry is built on every call, mapping converter names to the schematic
            // unit, delay and SI-prefix converter types.
            var registry = new ValueConverterRegistry();
            registry.Add("SchLengthValueConverter", typeof(SchematicUnitValueConverter));
            registry.Add("SchDelayValueConverter", typeof(SchematicDelayValueConverter));
            registry.Add("ValueWithSIPrefixesConverter", typeof(ValueWithSIPrefixesToValueConverter));
            return registry;
        }

        public override DocumentSelectionMode GetDocumentSelectionMode(IServerDocument document)
        {
            // Schematic documents are decided by their own scope. Any other document falls back to
            // the global preference scope.
            if (document is ISCH_DocumentInterface schDocument)
            {
                var scope = schDocument.GetDocumentScope();
                // Multi-document mode needs both an all-open-documents scope and document kind
                // "SCH". For example, a SCHLIB document with scope AllOpenDocuments still gives
                // SingleDocument, because SupportsMultiDocumentSelection is false for it.
                if ((scope != TChosenDocumentScope.cDocumentScope_AllOpenDocuments &&
                     scope != TChosenDocumentScope.cDocumentScope_AllOpenDocumentsOfTheSameType) ||
                    !SupportsMultiDocumentSelection(document))
                    return DocumentSelectionMode.SingleDocument;

                return DocumentSelectionMode.MultiDocument;
            }

            if (GetGlobalDocumentSelectionMode() != DocumentSelectionMode.MultiDocument || !SupportsMultiDocumentSelection(document))
                return DocumentSelectionMode.SingleDocument;

            return DocumentSelectionMode.MultiDocument;
        }

        public override IViewProvider GetViewProvider()
        {
            return schViewProvider;
        }

        public override bool IsSupportedEditingDuringInteractiveProcess()
        {
            const string optionName = "Schematic.ShowPropertiesDuringMove";

            // A missing option counts as false, so editing during an interactive process must be
            // explicitly enabled.
            var options = DXP.GlobalVars.Client.GetInternalOptions();
            return options.OptionExists(optionName) && options.ReadBoolean(optionName);
        }

        public override bool SupportsMultiDocumentSelection(IServerDocument document)
        {
            // Only kind "SCH" qualifies; SCHLIB documents and a null document return false.
            return document?.GetKind() == "SCH";
        }

        public override IDataObject CreateDataObjectFromExternalObject(object externalObject)
        {
            return dataObjectFactory.CreateDataObjectFromExternalObject(externalObject);
        }

        public override IDataObject CreateDataObjectFromCopyOfExternalObject(object externalObject)
        {
            // The copy path is used only when the factory also implements
            // IDialogDataObjectFactory; otherwise the base implementation decides.
            if (dataObjectFactory is IDialogDataObjectFactory dialogDataObjectFactory)
                return dialogDataObjectFactory.CreateDataObjectFromCopyOfExternalObject(externalObject);

            return base.CreateDataObjectFromCopyOfExternalObject(externalObject);
        }

        public override void ApplyChangesFromDataObject(object originalObject, object newObject, Action action = null)
        {
            // When the factory lacks the dialog interface, the apply call does nothing and the
            // action is never invoked.
            if (dataObjectFactory is IDialogDataObjectFactory dialogDataObjectFactory)
                dialogDataObjectFactory.ApplyChangesFromDataObject(originalObject, newObject, action);
        }

        public override void CancelChangesFromDataObject(object originalObject, object newObject, Action action = null)
        {
            // Same as apply: without the dialog interface the cancel call does nothing and the
            // action is not run.
            if (dataObjectFactory is IDialogDataObjectFactory dialogDataObjectFactory)
                dialogDataObjectFactory.CancelChangesFromDataObject(originalObject, newObject, action);
        }

        public override IDataObject CreateDataObjectFromExternalProcess(object externalProcess)
        {
            return dataObjectFactory.CreateDataObjectFromExternalProcess(externalProcess);
        }

        public override bool IsPrimitiveRecognized(object primitive)
        {
            // Only ISch_GraphicalObject instances are recognized.
            // GetLogicalPrimitiveFromSelectedPrimitive returns null for anything else, which makes
            // ReadSelectionFromDocumentExplicit skip those objects.
            return primitive is ISch_GraphicalObject;
        }

        public override object GetLogicalPrimitiveFromSelectedPrimitive(object primitive)
        {
            return primitive as ISch_GraphicalObject;
        }

        public override IEnumerable<string> GetNativeDocumentKinds()
        {
            // These are the document kinds the rest of the class branches on; "HarnessLibrary"
            // appears only in GetObjectByTargetObjectString.
            return new[] {"SCH", "SCHLIB"};
        }

        public override void ProcessNotification(ITypedNotification notification, IServerDocument document, IInteractivePropertiesPanelView panelView)
        {
            // A null notification, or any notification while suspended, is dropped before the code
            // is read. Codes not listed below reach the default case and also do nothing.
            if (notification == null) return;

            if (suspendNotification) return;

            switch (notification.GetNotificationCode())
            {
                case 2:
                    // Code 2 needs the graphical-object notification interface. The
                    // primitive-changed flag is set before the visibility check, so a later code 6
                    // still refreshes a hidden panel's document once it is shown.
                    if (!(notification is IViewNotification_GrafObject viewNotificationGrafObject))
                        break;

                    SetDocumentPrimitiveChanged(document, true);
                    if (panelView.Visible && !viewRepresentationService.IsUpdatingDocument(document))
                    {
                        // A queued FullUpdate callback will call RunUpdate anyway, so an immediate
                        // update here would be redundant.
                        if (isUpdateUiQueued) break;

                        var primitive = viewNotificationGrafObject.GetState_GrafObject();
                        var logicalPrimitive = GetLogicalPrimitiveFromChangedPrimitive(primitive);
                        // Parameters are first swapped for their safe copy by
                        // GetLogicalPrimitiveFromChangedPrimitive. The view service then decides
                        // whether that object affects the current view.
                        if (logicalPrimitive != null && viewRepresentationService.IsPrimitiveChangedRequiresUpdate(logicalPrimitive, document))
                            RunUpdate();
                    }

                    break;
                case 50:
                    // Codes 50 and 51 bracket a batch on the view service. Codes 5 and 6 check
                    // IsBatchUpdatingDocument and are ignored while that batch is open.
                    viewRepresentationService.BeginBatchUpdateDocument(document);
                    break;
                case 51:
                    viewRepresentationService.EndBatchUpdateDocument(document);
                    if (GetDocumentSelectionChanged(document))
                    {
                        // The flag is cleared before the visibility check, so a hidden panel loses
                        // this pending selection change.
                        SetDocumentSelectionChanged(document, false);
                        if (!panelView.Visible) break;

                        UpdateSelectionView(document);
                    }
                    else if (panelView.Visible)
                    {
                        // With no selection change, the current view is reset and rebuilt so that
                        // property edits made during the batch appear.
                        viewRepresentationService.ResetCurrentView(document);
                        viewRepresentationService.UpdateCurrentView(document);
                    }

                    break;
                case 5:
                    // Ignored when hidden or inside a batch, so only brackets outside a batch
                    // begin and end their own document update.
                    if (!panelView.Visible || viewRepresentationService.IsBatchUpdatingDocument(document)) break;

                    viewRepresentationService.BeginUpdateDocument(document);
                    break;
                case 6:
                    if (!panelView.Visible || viewRepresentationService.IsBatchUpdatingDocument(document)) break;

                    viewRepresentationService.EndUpdateDocument(document);
                    // Either flag is enough to trigger a refresh, and both are cleared together. A
                    // batch of edits then leads to one selection update, not one per change.
                    if (GetDocumentSelectionChanged(document) || GetDocumentPrimitiveChanged(document))
                    {
                        SetDocumentSelectionChanged(document, false);
                        SetDocumentPrimitiveChanged(document, false);
                        UpdateSelectionView(document);
                    }

                    break;
                case 25:
                case 42:
                case 47:
                    var focusedDocument = DXP.GlobalVars.DXPWorkSpace.DM_FocusedDocument();
                    // The refresh runs only for the focused document, matched by full path.
                    // string.Equals treats two nulls as equal, so a null document with no focused
                    // document also passes.
                    if (string.Equals(focusedDocument?.DM_FullPath(), document?.GetFileName()))
                        UpdateSelectionView(document);

                    break;
                case 3:
                case 29:
                    // These codes only record the change. The refresh happens at code 6, at code
                    // 51, or through FullUpdate.
                    SetDocumentSelectionChanged(document, true);
                    break;
                case 4:
                case 45:
                    try
                    {
                        // The return still runs the finally block, so the units flag is cleared
                        // either way. Only the first code 4 or 45 after code 48 is affected.
                        if (document?.GetKind() == "SCHLIB" && isUnitsChanging)
                            return;

                        FullUpdate(document, panelView);
                    }
                    finally
                    {
                        if (isUnitsChanging)
                            isUnitsChanging = false;
                    }

                    break;
                case 48:
                    // Marks a unit change in progress before the view service switches its
                    // measurement system.
                    isUnitsChanging = true;
                    viewRepresentationService.ChangeMeasurementSystem(document);
                    break;
                case 49:
                    // Only records the change; the current component is presented later by
                    // FullUpdate.
                    SchLibraryCurrentPartChanged(document);
                    break;
                case 34:
                    // Code 34 applies only to library documents. It clears both pending flags
                    // because the refresh below covers them.
                    if (document?.GetKind() != "SCHLIB") break;

                    SetDocumentSelectionChanged(document, false);
                    SetDocumentPrimitiveChanged(document, false);
                    UpdateSelectionView(document);
                    break;
                case 374:
                    if (!panelView.Visible) break;

                    // Drag start and end are forwarded only while the panel is visible, so a
                    // hidden panel never sees an unmatched start.
                    viewRepresentationService.DraggingStarted(document);
                    break;
                case 375:
                    if (!panelView.Visible) break;

                    viewRepresentationService.DraggingEnded(document);
                    break;
                case 376:
                {
                    viewRepresentationService.InteractiveGlobalProcessStarted(document);
                    break;
                }
                case 377:
                {
                    // The end of the global process is always forwarded. The selection view is
                    // refreshed only when the panel is visible.
                    viewRepresentationService.InteractiveGlobalProcessEnded(document);
                    if (!panelView.Visible)
                        return;
                    UpdateSelectionView(document);
                    break;
                }
                case 368:
                {
                    // While a pointer process runs for the document, interactive process begin and
                    // end are not forwarded.
                    if (GetDocumentPointerProcessOngoing(document))
                        break;
                    if (!(notification is IADInteractiveProcessNotification processBegin))
                        break;
                    var workingObject = processBegin.GetState_WorkingObject();
                    // Any process type other than the two that
                    // CreateDataObjectForInteractiveProcess handles throws UnexpectedCaseException
                    // here.
                    var dataObject = CreateDataObjectForInteractiveProcess(workingObject, processBegin.GetState_InteractiveProcessType());
                    viewRepresentationService.InteractiveProcessStarted(dataObject, document, IsSupportedEditingDuringInteractiveProcess());
                    break;
                }
                case 369:
                {
                    if (GetDocumentPointerProcessOngoing(document))
                        break;

                    if (!(notification is IADInteractiveProcessNotification processEnd))
                        break;
                    // The second argument is true only when no global interactive process is
                    // running on the document.
                    viewRepresentationService.InteractiveProcessEnded(document, !viewRepresentationService.IsInGlobalInteractiveProcess(document),
                        IsSupportedEditingDuringInteractiveProcess());
                    break;
                }
                case 371:
                {
                    // Codes 371 and 372 toggle the pointer-process flag that codes 368 and 369
                    // check.
                    SetDocumentPointerProcessOngoing(document, true);
                    break;
                }
                case 372:
                {
                    SetDocumentPointerProcessOngoing(document, false);
                    break;
                }
                case 373:
                {
                    ShowPrimitivePropertiesExplicit(document, notification);
                    break;
                }
                // These codes are listed only so they take no action. Nothing follows the switch,
                // so break here and return in the default case end the call the same way.
                case 43:
                case 44:
                case 46:
                case 370:
                    break;
                case 210:
                    // The selection view is refreshed first, then the view provider is told which
                    // kind of document now sets the scope.
                    UpdateSelectionView(document);
                    schViewProvider.RaiseScopeChangedNotification(document?.GetKind() == "SCH", document?.GetKind() == "SCHLIB");
                    break;
                default:
                    return;
            }
        }


        /// <summary>
        /// Suspend and Resume do not count calls: one Resume re-enables notifications after any
        /// number of Suspend calls.
        /// </summary>
        public override void Suspend()
        {
            suspendNotification = true;
        }

        public override void Resume()
        {
            suspendNotification = false;
        }

        public override void ForceRefreshItem(IServerDocument document)
        {
            UpdateSelectionView(document);
        }

        private void ShowPrimitivePropertiesExplicit(IServerDocument document, ITypedNotification typedNotification)
        {
            var notification = typedNotification as IShowObjectsPropertiesNotification;
            var objects = GetPrimitives(typedNotification);
            // If the notification is not an IShowObjectsPropertiesNotification, null is passed to
            // the parser.
            var visibleTabs = ViewParamsParser.Parse(notification?.GetState_ViewParameters());
            // Mode=Dialog opens a dialog for only the first object, which is null when the
            // notification carried none. Any other mode presents all objects in the panel.
            if (visibleTabs.ContainsKey("Mode") && visibleTabs["Mode"] == "Dialog")
            {
                var obj = objects.FirstOrDefault();
                viewRepresentationService.PresentDialogWindowForPrimitive(obj, document, visibleTabs);
            }
            else
            {
                viewRepresentationService.PresentViewForPrimitives(objects.ToArray(), document);
            }
        }

        /// <summary>
        /// Accepts three payload shapes: a safe interface list, any IEnumerable of object, or a
        /// single value. A single value, including null, becomes a one-element list.
        /// </summary>
        private List<object> GetPrimitives(ITypedNotification typedNotification)
        {
            var notificationData = typedNotification.GetNotificationData();
            var primitives = new List<object>();
            if (notificationData is ISafeInterfaceList safeNotificationData)
            {
                // The bound Count-1 with <= visits indices 0 through Count-1; a count of 0 adds
                // nothing.
                for (var i = 0; i <= safeNotificationData.GetCount_ISafeInterfaceList() - 1; i++)
                    primitives.Add(safeNotificationData.Get_ISafeInterfaceList(i));
            }
            else if (notificationData is IEnumerable<object> enumerableData)
            {
                primitives.AddRange(enumerableData);
            }
            else
            {
                primitives.Add(notificationData);
            }

            return primitives;
        }

        private void SchLibraryCurrentPartChanged(IServerDocument document)
        {
            SetDocumentSchCurrentComponentSelectionChanges(document, true);
        }

        private void PresentViewLibraryCurrentPart(IServerDocument document)
        {
            // The array always has one element, which is null when there is no current component.
            viewRepresentationService.PresentViewForPrimitives(new[] {GetCurrentlySelectedPart(document)}, document);
        }

        private object GetCurrentlySelectedPart(IServerDocument document)
        {
            // Null when the document is not a schematic document interface or has no library or
            // current component.
            return (document as ISCH_DocumentInterface)?.GetISchLibraryWrapped()?.GetState_CurrentSchComponent();
        }

        private IDataObject CreateDataObjectForInteractiveProcess(object workingObject, TInteractiveProcessType processType)
        {
            // A logical-point process is built through the external-process factory path and an
            // object process through the external-object path. Any other type throws.
            switch (processType)
            {
                case TInteractiveProcessType.eInteractiveProcessType_LogicalPoint:
                    return dataObjectFactory.CreateDataObjectFromExternalProcess(workingObject);


                case TInteractiveProcessType.eInteractiveProcessType_Object:
                    return dataObjectFactory.CreateDataObjectFromExternalObject(workingObject);
                default:
                    throw new UnexpectedCaseException();
            }
        }

        public override object[] ApplyPostSelectionFilter(IServerDocument document, object[] primitives)
        {
            var targetDocumentType = document.GetKind();
            var selectionFilter = GetInspectorSelectionFilter(targetDocumentType);
            // A missing or disabled filter returns the same input array. Objects that are not
            // IGraphicalObject reach IsSelectionAllowed as null.
            if (!(selectionFilter?.GetState_Enabled() ?? false))
                return primitives;
            return primitives
                .Where(p => selectionFilter.IsSelectionAllowed(p as SCHInterfaces.IGraphicalObject))
                .ToArray();
        }

        public override IEnumerable<FilteredObject> ReadSelectionFromDocumentExplicit(IServerDocument document, bool selectOriginalPrimitives)
        {
            // Rejected objects are kept and marked Filtered instead of being dropped. Callers such
            // as GetExplicitlyEditedObjects look at that mark.
            var mSelectedObjects = (document as ISCH_DocumentInterface).GetIDataWrapped().GetState_SelectedObjects();
            var targetDocumentType = document.GetKind();
            var selectionFilter = GetInspectorSelectionFilter(targetDocumentType);
            var selectionFilterEnabled = selectionFilter?.GetState_Enabled() ?? false;
            var estimatedCapacity = mSelectedObjects.Count();
            var result = new List<FilteredObject>(estimatedCapacity);
            HashSet<object> foundObjects = null;

            // Handle duplicate objects:
            void AddToResult(object obj)
            {
                // When logical primitives are requested, non-graphical objects map to null and are
                // skipped.
                var objToAdd = selectOriginalPrimitives
                    ? obj
                    : GetLogicalPrimitiveFromSelectedPrimitive(obj);
                if (objToAdd == null)
                    return;

                // When not returning original objects, two selected objects (e.g. an object and
                // an embedded object from a selected component) can map to the same logical object.
                // Maintain a HashSet of found objects to prevent duplicates.
                if (result.Count > 0)
                {
                    // The set is created only when a second candidate arrives, so a single
                    // selection needs no hashing.
                    if (foundObjects == null)
                    {
                        foundObjects = new HashSet<object>(estimatedCapacity);
                        foundObjects.UnionWith(result);
                    }

                    // HashSet.Add returns false for an object already present. The first
                    // occurrence is kept together with its Filtered value.
                    if (!foundObjects.Add(objToAdd))
                        return; // Duplicate object
                }

                // Filtered is true only when the filter is enabled and rejects the object.
                result.Add(new FilteredObject(objToAdd,
                    selectionFilterEnabled && !selectionFilter.IsSelectionAllowed(objToAdd as SCHInterfaces.IGraphicalObject)));
            }

            // Document kinds other than SCH and SCHLIB fall through, giving an empty result.
            switch (targetDocumentType)
            {
                case "SCH":
                    for (var i = 0; i < mSelectedObjects.Count(); ++i)
                    {
                        AddToResult(mSelectedObjects.At(i));
                    }

                    break;
                case "SCHLIB":
                {
                    switch (GlobalComponentPartSelectionMode)
                    {
                        case ComponentPartSelectionMode.CurrentPartOnly:
                        {
                            // CurrentPartOnly ignores the document's selection list. It walks the
                            // current component's children and keeps those whose own selection
                            // state is set.
                            var componentContainer = (object) (document as ISCH_DocumentInterface)
                                ?.GetISchLibraryWrapped()
                                ?.GetState_CurrentSchComponent() as ISch_BasicContainer;
                            if (componentContainer != null)
                            {
                                var iterator = componentContainer.SchIterator_Create();
                                try
                                {
                                    for (var schObject = iterator.FirstSchObject();
                                        schObject != null;
                                        schObject = iterator.NextSchObject())
                                    {
                                        if (schObject is ISch_GraphicalObject graphicalObject && graphicalObject.GetState_Selection())
                                            AddToResult(graphicalObject);
                                    }
                                }
                                finally
                                {
                                    // The iterator comes from the container and is destroyed in
                                    // finally, so it is released even if AddToResult throws.
                                    componentContainer.SchIterator_Destroy(ref iterator);
                                }
                            }
                        }
                            break;
                        case ComponentPartSelectionMode.AnyPartUsingSameRules:
                        {
                            // AnyPartUsingSameRules treats a library like a sheet and uses the
                            // document's selected-object list.
                            for (var i = 0; i < mSelectedObjects.Count(); ++i)
                            {
                                var obj = mSelectedObjects.At(i);
                                AddToResult(obj);
                            }
                        }
                            break;
                    }
                }
                    break;
            }

            return result;
        }

        public override object GetEmptySelectionObject(IServerDocument document, out int emptySelectionAddedCount)
        {
            // For a schematic document interface, the current component is returned with an added
            // count of 0. Without one, the document data object is returned with a count of 1. Any
            // other document gives null with a count of 1.
            switch (document)
            {
                case ISCH_DocumentInterface schDoc:
                    var component = schDoc.GetISchLibraryWrapped()?.GetState_CurrentSchComponent();
                    if (component != null)
                    {
                        emptySelectionAddedCount = 0;
                        return component;
                    }

                    emptySelectionAddedCount = 1;
                    return schDoc?.GetIDataWrapped();
                default:
                    emptySelectionAddedCount = 1;
                    return null;
            }
        }

        protected bool GetDocumentPointerProcessOngoing(IServerDocument document)
        {
            // TryGetValue leaves the out value false for a missing key, so unknown documents read
            // as no pointer process.
            documentPointerProcessOngoing.TryGetValue(document, out var pointerProcessOngoing);
            return pointerProcessOngoing;
        }

        protected void SetDocumentPointerProcessOngoing(IServerDocument document, bool value)
        {
            documentPointerProcessOngoing[document] = value;
        }

        protected bool GetDocumentSchCurrentComponentSelectionChanges(IServerDocument document)
        {
            documentSchCurrentComponentSelectionChanges.TryGetValue(document,
                out var currentComponentSelectionChanges);
            return currentComponentSelectionChanges;
        }

        protected void SetDocumentSchCurrentComponentSelectionChanges(IServerDocument document, bool value)
        {
            documentSchCurrentComponentSelectionChanges[document] = value;
        }

        public override void OnClosingDocument(IServerDocument document)
        {
            // Removing the closing document's entries keeps the dictionaries from holding on to
            // closed documents.
            documentPointerProcessOngoing.Remove(document);
            documentSchCurrentComponentSelectionChanges.Remove(document);
            documentPrimitiveChanged.Remove(document);

            base.OnClosingDocument(document);
        }

        public override bool IsExplicitlyEditingObjectProperties(IServerDocument document)
        {
            // Reports the current-component flag set by code 49 and cleared by FullUpdate or
            // ResetExplicitlyEditedObject.
            return GetDocumentSchCurrentComponentSelectionChanges(document);
        }

        public override object[] GetExplicitlyEditedObjects(IServerDocument document)
        {
            var selectedObjects = ReadSelectionFromDocumentExplicit(document)?.ToArray();
            if (selectedObjects != null)
            {
                // If at least one object passes the filter, every object is returned, filtered
                // ones included. For example, three selected objects with two filtered still give
                // all three.
                if (selectedObjects.Any(x => !x.Filtered))
                    return selectedObjects.Select(x => x.Obj).ToArray();
            }

            // Reached when nothing is selected or everything is filtered; the single element may
            // be null.
            return new[]
            {
                GetCurrentlySelectedPart(document),
            };
        }

        public override void ResetExplicitlyEditedObject(IServerDocument document)
        {
            SetDocumentSchCurrentComponentSelectionChanges(document, false);
        }

        public override void ResumeInteractiveProcess(IServerDocument document)
        {
            (document.GetViewByName(GraphicalEditorViewName) as IPauseResume)?.Resume();
        }

        public override DocumentSelectionMode GlobalSelectionMode
        {
            // Reads and writes go straight to the server's document scope preference, so the value
            // is global, not per document.
            get => GetGlobalDocumentSelectionMode();
            set => SetGlobalDocumentSelectionMode(value);
        }

        public ISch_SelectionFilter GetInspectorSelectionFilter(string documentKind)
        {
            // Null when the server interface is unavailable or does not expose IPreferences.
            return (SchIntf as SCHInterfaces.IPreferences)?.GetInspectorSelectionFilter(documentKind);
        }

        private DocumentSelectionMode GetGlobalDocumentSelectionMode()
        {
            var defaultScope = (SchIntf as SCHInterfaces.IPreferences)?.Get_DocumentScope();
            // Both all-open scopes map to MultiDocument. Any other scope, or null when preferences
            // are unavailable, maps to SingleDocument.
            if (defaultScope != TChosenDocumentScope.cDocumentScope_AllOpenDocumentsOfTheSameType
                && defaultScope != TChosenDocumentScope.cDocumentScope_AllOpenDocuments)
            {
                return DocumentSelectionMode.SingleDocument;
            }

            return DocumentSelectionMode.MultiDocument;
        }

        private void SetGlobalDocumentSelectionMode(DocumentSelectionMode newValue)
        {
            (SchIntf as SCHInterfaces.IPreferences)?.Set_DocumentScope(
                newValue == DocumentSelectionMode.SingleDocument
                    ? TChosenDocumentScope.cDocumentScope_CurrentDocumentOnly
                    : TChosenDocumentScope.cDocumentScope_AllOpenDocuments);
        }

        public ComponentPartSelectionMode GlobalComponentPartSelectionMode
        {
            get => GetGlobalComponentPartSelectionMode();
            set => SetGlobalComponentPartSelectionMode(value);
        }

        private ComponentPartSelectionMode GetGlobalComponentPartSelectionMode()
        {
            // The library scope preference is converted to a component part selection mode by an
            // extension method on each read.
            return (SchIntf as SCHInterfaces.IPreferences).Get_LibraryScope().ToComponentPartSelectionMode();
        }

        private void SetGlobalComponentPartSelectionMode(ComponentPartSelectionMode newValue)
        {
            (SchIntf as SCHInterfaces.IPreferences)?.Set_LibraryScope(newValue.ToLibraryScope());
        }

        public override object GetObjectByTargetObjectString(IServerDocument document, string targetObject)
        {
            if (document == null)
                return null;

            if (targetObject == null)
                return null;

            // Matching is case-insensitive through ToLower. Any string other than "document"
            // throws UnexpectedCaseException, while null inputs return null first.
            switch (targetObject.ToLower())
            {
                case TargetObjectDocument:
                    var kind = document.GetKind();
                    // Library kinds return the library wrapper, other schematic documents return
                    // the sheet wrapper, and non-schematic documents give null.
                    if (kind == "SCHLIB" || kind == "HarnessLibrary")
                        return (document as ISCH_DocumentInterface)?.GetISchLibraryWrapped();

                    return document is ISCH_DocumentInterface schDoc
                        ? schDoc.GetISchSheetWrapped()
                        : null;
            }

            throw new UnexpectedCaseException();
        }

        public object GetLogicalPrimitiveFromChangedPrimitive(object primitive)
        {
            var graphicalObject = primitive as ISch_GraphicalObject;
            if (graphicalObject == null)
                return null;
            // A parameter is replaced by its safe parameter object. When that object differs, it
            // first takes the changed parameter's state through RestoreFromCopy.
            if (graphicalObject is ISch_Parameter parameter)
            {
                var resultParameter = parameter.GetSafeParameterObject();
                if (resultParameter != parameter && resultParameter != null)
                    resultParameter.RestoreFromCopy(parameter);
                return resultParameter;
            }

            return graphicalObject;
        }

        public override void ToggleMeasurementSystem(IServerDocument document)
        {
            var schDocument = (document as ISCH_DocumentInterface)?.GetIDataWrapped();
            if (schDocument != null)
            {
                var unit = schDocument.GetState_Unit();
                // Only metric and imperial are toggled: eMetric becomes eImperial and every other
                // unit becomes eMetric.
                schDocument.SetState_Unit(unit == TUnit.eMetric ? TUnit.eImperial : TUnit.eMetric);
            }
        }

        private bool GetDocumentPrimitiveChanged(IServerDocument document)
        {
            // A missing key and a stored false both read as false.
            return documentPrimitiveChanged.TryGetValue(document, out var result) && result;
        }

        private void SetDocumentPrimitiveChanged(IServerDocument document, bool value)
        {
            documentPrimitiveChanged[document] = value;
        }

        private void FullUpdate(IServerDocument document, IInteractivePropertiesPanelView panelView)
        {
            // Skipped only when the document is in single-document mode and the panel is hidden; a
            // multi-document selection updates even while hidden.
            if (!IsMultiDocumentSelection(document) && !panelView.Visible) return;

            // A pending current-component change takes priority. Its part is presented and the
            // flag cleared, and no dispatcher update is queued.
            if (GetDocumentSchCurrentComponentSelectionChanges(document))
            {
                PresentViewLibraryCurrentPart(document);
                SetDocumentSchCurrentComponentSelectionChanges(document, false);
                return;
            }

            // A pending selection change is cleared because the queued UpdateSelectionView will
            // cover it. Without one, the current view is reset first.
            if (GetDocumentSelectionChanged(document))
                SetDocumentSelectionChanged(document, false);
            else
                viewRepresentationService.ResetCurrentView(document);

            isFullUpdatedRequested = true;

            // Repeated calls before the callback runs only set the request flag. For example,
            // three full-update codes in a row lead to one RunUpdate.
            if (isUpdateUiQueued) return;

            isUpdateUiQueued = true;
            // Background priority lets higher-priority dispatcher work finish first. The finally
            // block clears the queued flag even if RunUpdate throws, so later updates can still be
            // queued.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action) (() =>
            {
                try
                {
                    RunUpdate();
                }
                finally
                {
                    isUpdateUiQueued = false;
                }
            }));
        }

        private void RunUpdate()
        {
            // The document comes from the client's current view, not from the notification, so the
            // update targets whichever document owns that view.
            var document = DXP.GlobalVars.Client?.GetCurrentView()?.GetOwnerDocument();
            if (document != null && !selectionUpdating)
            {
                // A pending full request triggers a selection refresh and is consumed; otherwise
                // only the current view is updated.
                if (isFullUpdatedRequested)
                {
                    isFullUpdatedRequested = false;
                    UpdateSelectionView(document);
                }
                else
                {
                    viewRepresentationService.UpdateCurrentView(document);
                }
            }
        }

        private bool IsMultiDocumentSelection(IServerDocument document)
        {
            // True only for a SCH document whose selection mode resolves to MultiDocument.
            if (!SupportsMultiDocumentSelection(document)) return false;

            return GetDocumentSelectionMode(document) == DocumentSelectionMode.MultiDocument;
        }

        protected void UpdateSelectionView(IServerDocument document)
        {
            // selectionUpdating makes any RunUpdate reached while this runs do nothing. The
            // finally block clears it even when the service throws.
            try
            {
                selectionUpdating = true;
                viewRepresentationService.UpdateSelectionView(document);
            }
            finally
            {
                selectionUpdating = false;
            }
        }
    }
}
