/*
 * Connects the PCB editor to the interactive properties panel. It turns PCB primitives, smart
 * unions and interactive-process working objects into data objects through the injected factory,
 * and it drops primitive kinds the panel does not handle. It also routes notifications from the
 * PCB server into view updates on the view representation service. Incoming notifications are sent
 * to typed handlers by interface casts. Those handlers share per-document counters and change
 * flags, plus one deferred-update flag used by all documents, and library documents get their
 * refresh queued at dispatcher idle priority. OnClosingDocument drops the per-document state, and
 * the constructor hands this instance to the view provider before any other call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Rt_Comments.Interfaces;
using ASList = RT_SafeInterfaceList.ISafeInterfaceList;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Contracts.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using System.Collections.Concurrent;
using InteractionProcess = RT_InteractiveProcess;
using ADNotifications = RT_InteractiveProcess;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Edp.Classes.Utils;
using System.Windows.Threading;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB
{
    using PCB = RT_PCB;

    internal class PcbPropertyProvider : BasePropertyProvider, IPcbPropertyProvider
    {
        #region Private fields

        /// <summary>
        /// Serves as the provider Id, the server name, the key for the server module lookup in
        /// PcbInf, and the first entry of the native document kinds.
        /// </summary>
        public const string ServerNameId = "PCB";
        /// <summary>
        /// Lowercase on purpose: GetObjectByTargetObjectString lowercases the incoming target
        /// before comparing, so "Document" and "DOCUMENT" also match.
        /// </summary>
        private const string TargetObjectDocument = "document";
        /// <summary>
        /// Name passed to GetViewByName in ResumeInteractiveProcess to find the graphical editor
        /// view that can be resumed.
        /// </summary>
        private const string GraphicalEditorViewName = "PCBEditor";

        /// <summary>
        /// Static cache shared by every instance of the provider and filled lazily by PcbInf.
        /// </summary>
        private static PCB.IPCB_ServerInterface pcbInf = null;

        private readonly IPcbDataObjectFactory dataObjectFactory;
        private readonly IPcbViewProvider viewProvider;
        private readonly IViewRepresentationService viewRepresentationService;
        /// <summary>
        /// One Counter per document, created on first use by GetDocumentCounter and removed in
        /// OnClosingDocument; WorkingObjectAppeared increments it and WorkingObjectDisappeared
        /// decrements it.
        /// </summary>
        private readonly Dictionary<RT_ClientServerInterface.IServerDocument, Counter> documentCounters = new Dictionary<RT_ClientServerInterface.IServerDocument, Counter>();
        /// <summary>
        /// Per-document "a primitive changed" flag, set by PrimitiveChanged and consumed by
        /// OfflineSelectionChanged; a missing entry reads as false.
        /// </summary>
        private readonly Dictionary<RT_ClientServerInterface.IServerDocument, bool> documentPrimitivesChanged = new Dictionary<RT_ClientServerInterface.IServerDocument, bool>();

        /// <summary>
        /// One flag for all documents, set when an idle-time refresh has been queued by
        /// LeavingLibrary on a library or by SingleSelection. While it is true, further requests of
        /// either kind return early. It is cleared when the queued action runs with the panel
        /// visible, by FullUpdateCurrentView, and at the start of every OfflineSelectionChanged.
        /// </summary>
        private bool isDefferedUpdateRequired = false;

        #endregion

        #region Properties

        protected static PCB.IPCB_ServerInterface PcbInf
        {
            // The ??= stores only a non-null result, so the lookup repeats on each access while
            // the module is absent or not an IPCB_ServerInterface, and then stays cached.
            get { return pcbInf ??= (DXP.GlobalVars.Client.GetServerModuleByName(ServerNameId) as PCB.IPCB_ServerInterface); }
        }

        public override string Id => ServerNameId;

        public override string ServerName => ServerNameId;

        /// <summary>
        /// Dialogs are offered only when the PCB system options can be read and double-click is not
        /// set to run the inspector.
        /// </summary>
        public override bool IsDialogSupported()
        {
            var systemOptions = PcbInf.GetState_SystemOptions();
            return systemOptions != null && !systemOptions.GetState_DoubleClickRunsInspector();
        }

        public override ValueConverterRegistry GetValueConverterRegistry()
        {
            // Builds a new registry on each call, mapping the four converter names that data-model
            // definitions refer to onto their converter types.
            var registry = new ValueConverterRegistry();
            registry.Add("LengthConverter", typeof(LengthValueConverter));
            registry.Add("SquareMilsConverter", typeof(SquareMilsValueConverter));
            registry.Add("PcbDelayValueConverter", typeof(PcbDelayValueConverter));
            registry.Add("AreaConverter", typeof(AreaValueConverter));
            return registry;
        }

        #endregion

        /// <summary>
        /// A shared no-op, so defferedAction never has to be null and a queued library refresh can
        /// be cancelled by swapping this in.
        /// </summary>
        private static Action emptyCallback = () => { };
        /// <summary>
        /// The idle-time dispatcher call in DefferUpdateViewIfRequired invokes whatever this field
        /// holds when it runs, not the lambda stored at queue time. Resetting it to emptyCallback
        /// in FullUpdateCurrentView therefore turns the already queued call into a no-op.
        /// </summary>
        private Action defferedAction = emptyCallback;

        public PcbPropertyProvider(IPcbDataObjectFactory dataObjectFactory,
            IPcbViewProvider viewProvider,
            IViewRepresentationService viewRepresentationService
            )
        {
            this.dataObjectFactory = dataObjectFactory;
            this.viewProvider = viewProvider;
            this.viewRepresentationService = viewRepresentationService;
            // Runs after all three fields are assigned, so the view provider can call back into a
            // fully set-up provider.
            viewProvider.Initialize(this);
        }

        #region IPropertyProvider

        public override IDataObject CreateDataObjectFromExternalObject(object externalObject)
        {
            return dataObjectFactory.CreateDataObjectFromExternalObject(externalObject);
        }

        public override IDataObject CreateDataObjectFromExternalProcess(object externalProcess)
        {
            return dataObjectFactory.CreateDataObjectFromExternalProcess(externalProcess);
        }

        /// <summary>
        /// Maps a selected PCB primitive to what the panel should show. That is the smart union
        /// when the primitive is in one whose members cannot be selected, the primitive itself when
        /// IsPrimitiveSupported accepts it, and null otherwise or for non-PCB input.
        /// </summary>
        public override object GetLogicalPrimitiveFromSelectedPrimitive(object primitive)
        {
            var pcbPrim = primitive as PCB.IPCB_Primitive;
            if (pcbPrim != null)
            {

                //----- Union Check -----------
                var unionIndex = pcbPrim.GetState_UnionIndex();
                // A union index of zero or below means the primitive belongs to no union, so only
                // positive indexes are looked up.
                if (unionIndex > 0)
                {
                    var unionManager = pcbPrim.GetState_Board() as PCB.IPCB_BoardUnionManager;
                    var union = unionManager.GetSmartUnionByIndex(unionIndex);
                    if (union != null)
                    {
                        if (union.AllowSelectPrimsInUnion() == false)
                        {
                            // The primitive's COM reference is released before the union is
                            // returned in its place, so the caller receives only the union.
                            ComObjectReleaser.ReleaseComObject(pcbPrim);
                            return union;
                        }
                    }
                }
                //-----------------------------
                var objId = pcbPrim.GetState_ObjectID();

                return !IsPrimitiveSupported(pcbPrim, objId) ? null : primitive;
            }
            return null;
        }

        public override bool IsPrimitiveRecognized(object primitive)
        {
            return primitive is PCB.IPCB_Primitive;
        }

        /// <summary>
        /// Kinds not named in the switch always pass. Regions owned by a split plane are rejected,
        /// and so are rigid-flex constraint regions unless PcbHelper.IsRigidFlex2 is true. Split
        /// planes are rejected unless PcbHelper.IsSplitPlanePourable is true, corner-chamfer arcs
        /// reported as polygon objects are rejected, and rule objects pass only as confinement
        /// constraints.
        /// </summary>
        private bool IsPrimitiveSupported(PCB.IPCB_Primitive pcbPrim, PCB.TObjectId objectId)
        {
            switch (objectId)
            {
                case PCB.TObjectId.eRegionObject:
                    {
                        var constraint = pcbPrim as PCB.IPCB_SplitPlaneRegion;
                        // For a region that is not an IPCB_SplitPlaneRegion the null-conditional
                        // yields null, so it falls through to the rigid-flex check.
                        if (constraint?.GetState_SplitPlane() is not null)
                        {
                            return false;
                        }
                    }
                    // Reached both by plain regions and by split-plane regions whose split plane
                    // is null.
                    if (!PcbHelper.IsRigidFlex2() && pcbPrim.GetState_ViewableObjectID() == PCB.TViewableObjectID.eConstraintObject_RigidFlex)
                    {
                        return false;
                    }
                    break;
                case PCB.TObjectId.eSplitPlaneObject:
                    if (pcbPrim is PCB.IPCB_SplitPlane && !PcbHelper.IsSplitPlanePourable())
                    {
                        return false;
                    }
                    break;
                case PCB.TObjectId.ePolyObject:
                    if (pcbPrim.GetState_ViewableObjectID() == PCB.TViewableObjectID.eArcObject_CornerChamfer)
                    {
                        return false;
                    }
                    break;
                case PCB.TObjectId.eRuleObject:
                    if (pcbPrim is not PCB.IPCB_ConfinementConstraint)
                    {
                        return false;
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Only documents whose kind is exactly "PCBLIB" count as libraries; a null document is
        /// treated as not a library.
        /// </summary>
        private bool IsPcbLibrary(RT_ClientServerInterface.IServerDocument document)
        {
            if (document == null)
            {
                return false;
            }
            string docKind = document.GetKind();
            return docKind == "PCBLIB";
        }

        public override IEnumerable<string> GetNativeDocumentKinds()
        {
            // The three document kinds this provider reports as its own.
            return new[] { ServerNameId, "PCBLIB", "Pcb3DR" };
        }

        /// <summary>
        /// Picks the factory path by process type. Placement uses the process-based factory method.
        /// Editing uses the object-based method for supported primitives, or the comment object's
        /// own data object. Unsupported primitives and other working objects give null, and any
        /// other process type throws UnexpectedCaseException.
        /// </summary>
        private IDataObject CreateDataObjectForInteractiveProcess(Object workingObject, InteractionProcess.TInteractiveProcessType processType)
        {
            switch (processType)
            {
                case InteractionProcess.TInteractiveProcessType.eIP_PlaceNewObject:
                    return dataObjectFactory.CreateDataObjectFromExternalProcess(workingObject);
                case InteractionProcess.TInteractiveProcessType.eIP_EditSpecificObject:
                    if (workingObject is PCB.IPCB_Primitive pcbPrim)
                    {
                        if (IsPrimitiveSupported(pcbPrim, pcbPrim.GetState_ObjectID()))
                        {
                            return dataObjectFactory.CreateDataObjectFromExternalObject(workingObject);
                        }
                    }
                    else if (workingObject is IIppSupportingCommentObject commentObject)
                    {
                        // The as-cast yields null when the comment supplies something that is not
                        // an IDataObject.
                        return commentObject.GetDataObject() as IDataObject;
                    }
                    return null;
                default:
                    throw new UnexpectedCaseException();
            }
        }

        /// <summary>
        /// Every typed handler gets a chance, because one notification object can implement several
        /// of these interfaces. Each matching handler runs in the order listed, and then the
        /// type-string path runs for every non-null notification.
        /// </summary>
        public override void ProcessNotification(RT_ClientServerInterface.ITypedNotification notification, RT_ClientServerInterface.IServerDocument document,
                                                 IInteractivePropertiesPanelView panelView)
        {
            if (notification is null)
            {
                return;
            }
            
            ProcessNotification<PCBViewNotificationsInterface.IViewNotification_NoParameter>(notification, document, panelView, ProcessNotificationNoParameter);
            ProcessNotification<PCBViewNotificationsInterface.IViewNotification_Primitive>(notification, document, panelView, ProcessNotificationPrimitive);
            ProcessNotification<PCBViewNotificationsInterface.IViewNotification_SelectionChanged>(notification, document, panelView, ProcessNotificationSelectionChanged);
            ProcessNotification<ADNotifications.IADInteractiveProcessNotification>(notification, document, panelView, ProcessNotificationInteractiveProcess);
            ProcessNotification<RT_ClientServerInterface.ISystemNotification>(notification, document, panelView, ProcessSystemNotification);

            ProcessTypedNotification(notification, document, panelView);
        }

        private void ProcessSystemNotification(RT_ClientServerInterface.ISystemNotification notification, RT_ClientServerInterface.IServerDocument document, IInteractivePropertiesPanelView panelView)
        {
            int systemCode = notification.GetCode();
            switch (systemCode)
            {
                // A selection-mask refresh redraws the current view, but only while the panel is
                // visible.
                case RT_ClientServerInterface.TReservedSystemCode.eRSC_RefreshSelectionMaskSetting:
                    if (!panelView.Visible)
                    {
                        return;
                    }
                    viewRepresentationService.UpdateCurrentView(document);
                    break;
            }
        }

        /// <summary>
        /// Subscribes to every code the handlers below switch on, then lets the base class add its
        /// own codes to the same list.
        /// </summary>
        public override void RegisterNotification(RT_ClientServerInterface.INotificationCodeList notificationCodeList)
        {
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_ActiveLayerChanged);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_DocumentViewsChanged);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_LayerStackChanged);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_AddOrDeletePrimitive);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_ChangeMeasurementSystem);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_InvalidatePlane);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_InspectorNeedsUpdate);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_OfflineSelectionChanged);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_DocumentOpenCompleted);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_LeavingLibrary);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_ModifySelectionFilter);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_PrimitiveChanged);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_SingleSelection);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_AutoTraceTuning);
            notificationCodeList.AddNotificationCode(PCBViewNotificationsInterface.TInteractiveProcessNotification.eIP_WorkingObjectAppeared);
            notificationCodeList.AddNotificationCode(PCBViewNotificationsInterface.TInteractiveProcessNotification.eIP_WorkingObjectDisappeared);
            notificationCodeList.AddNotificationCode(PCBViewNotificationsInterface.TInteractiveProcessNotification.eIP_ObjectProperty_Changed);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_ShowPrimitiveProperties_Explicit);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TReservedSystemCode.eRSC_RefreshSelectionMaskSetting);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_BeforeRefreshGraphicalView);
            notificationCodeList.AddNotificationCode(RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_CopperPourFaceFilling);

            base.RegisterNotification(notificationCodeList);
        }

        /// <summary>
        /// The as-cast makes a notification that does not implement T a silent no-op, which lets
        /// ProcessNotification try every handler type unconditionally.
        /// </summary>
        private void ProcessNotification<T>(RT_ClientServerInterface.ITypedNotification notification, RT_ClientServerInterface.IServerDocument document, IInteractivePropertiesPanelView panelView, NotificationProcessor<T> handler) where T : class
        {
            var converted = notification as T;
            if (converted != null)
            {
                handler(converted, document, panelView);
            }
        }

        /// <summary>
        /// Contravariant in T so a handler for a base interface can stand in for a more derived
        /// one.
        /// </summary>
        private delegate void NotificationProcessor<in T>(T notification, RT_ClientServerInterface.IServerDocument document, IInteractivePropertiesPanelView panelView);

        private void ProcessNotificationNoParameter(PCBViewNotificationsInterface.IViewNotification_NoParameter notification, RT_ClientServerInterface.IServerDocument document,
                                                    IInteractivePropertiesPanelView panelView)
        {
            var code = notification.GetCode();

            switch (code)
            {
                // These codes only flag the document's selection as changed. The panel refresh
                // happens later, when OfflineSelectionChanged consumes the flag.
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_AddOrDeletePrimitive:
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_DocumentViewsChanged:
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_LayerStackChanged:
                    SetDocumentSelectionChanged(document, true);
                    break;
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_BeforeRefreshGraphicalView:
                    SetDocumentSelectionChanged(document, true);
                    break;
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_ChangeMeasurementSystem:
                    viewRepresentationService.ChangeMeasurementSystem(document);
                    break;
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_InspectorNeedsUpdate:
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_InvalidatePlane:
                    // Both codes redraw the current view and are ignored while the panel is
                    // hidden.
                    if (!panelView.Visible)
                        return;
                    viewRepresentationService.UpdateCurrentView(document);
                    break;
                // Clearing the deferred flag first, even when the panel is hidden, lets a later
                // SingleSelection or LeavingLibrary queue a new idle refresh.
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_OfflineSelectionChanged:
                    isDefferedUpdateRequired = false;
                    if (!panelView.Visible)
                        return;
                    // Example: with the selection flagged and the counter not counting, the
                    // selection view is rebuilt. If the counter is counting, or only the primitive
                    // flag is set, the current view is updated instead. With neither flag, nothing
                    // is redrawn. A hidden panel returns above, so the flags survive until a
                    // visible occurrence resets them below.
                    if (!GetDocumentCounter(document).IsCounting && GetDocumentSelectionChanged(document))
                    {
                        viewRepresentationService.UpdateSelectionView(document);
                    }
                    else if (GetDocumentPrimitiveChanged(document))
                    {
                        viewRepresentationService.UpdateCurrentView(document);
                    }
                    SetDocumentSelectionChanged(document, false);
                    SetDocumentPrimitiveChanged(document, false);
                    break;
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_DocumentOpenCompleted:
                    if (!panelView.Visible)
                        return;
                    // A completed open on a visible panel goes through FullUpdateCurrentView,
                    // which also settles any pending library refresh.
                    FullUpdateCurrentView(document);
                    break;
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_ActiveLayerChanged:
                    // Skipped while a selection change is flagged, leaving the redraw to the
                    // OfflineSelectionChanged path that consumes that flag.
                    if (!panelView.Visible || GetDocumentSelectionChanged(document))
                        return;
                    viewRepresentationService.UpdateCurrentView(document);
                    break;
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_LeavingLibrary:
                    // Ignored while the document's counter is counting or the panel is hidden.
                    if (!panelView.Visible || GetDocumentCounter(document).IsCounting)
                        return;
                    DefferUpdateViewIfRequired(document, panelView);
                    break;
            }
        }

        /// <summary>
        /// While the counter is counting, only the current view is updated. For a library with a
        /// queued refresh, the refresh runs now and the queued one is neutralised. Every other case
        /// rebuilds the selection view.
        /// </summary>
        private void FullUpdateCurrentView(RT_ClientServerInterface.IServerDocument document)
        {
            if (GetDocumentCounter(document).IsCounting)
            {
                viewRepresentationService.UpdateCurrentView(document);
                return;
            }
            //PCB Library document is a special-case.
            if (IsPcbLibrary(document))
            {
                if (isDefferedUpdateRequired)
                {
                    // The dispatcher call queued earlier still fires but now invokes
                    // emptyCallback, so the refresh does not run a second time.
                    defferedAction = emptyCallback;
                    ForceRefreshView(document);
                    isDefferedUpdateRequired = false;
                }
                else
                {
                    viewRepresentationService.UpdateSelectionView(document);
                }
            }
            else
            {
                viewRepresentationService.UpdateSelectionView(document);
            }
        }

        /// <summary>
        /// Library documents get one refresh queued at ApplicationIdle priority. Any other document
        /// is refreshed immediately through ForceRefreshView.
        /// </summary>
        private void DefferUpdateViewIfRequired(RT_ClientServerInterface.IServerDocument document, IInteractivePropertiesPanelView panelView)
        {
            if (IsPcbLibrary(document))
            {                
                // Only one library refresh can be pending; while the flag is set, further requests
                // are dropped.
                if (isDefferedUpdateRequired)
                {
                    return;
                }

                isDefferedUpdateRequired = true;
                // Visibility is checked when the action runs. If the panel is hidden then, the
                // flag stays set and blocks new requests until OfflineSelectionChanged or
                // FullUpdateCurrentView clears it.
                defferedAction = new Action(() => 
                {
                    if (!panelView.Visible)
                        return;
                    ForceRefreshView(document);
                    isDefferedUpdateRequired = false;
                });
                // When there is no WPF application or dispatcher, nothing is queued and the flag
                // stays set.
                System.Windows.Application.Current?.Dispatcher?.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => defferedAction?.Invoke()));
                return;
            }
            ForceRefreshView(document);
        }

        /// <summary>
        /// Rebuilds the selection view and then clears both change flags, so a following
        /// OfflineSelectionChanged finds nothing left to redraw.
        /// </summary>
        private void ForceRefreshView(RT_ClientServerInterface.IServerDocument document)
        {
            viewRepresentationService?.UpdateSelectionView(document);
            SetDocumentSelectionChanged(document, false);
            SetDocumentPrimitiveChanged(document, false);
        }

        private void ProcessNotificationSelectionChanged(PCBViewNotificationsInterface.IViewNotification_SelectionChanged notification, RT_ClientServerInterface.IServerDocument document,
                                                         IInteractivePropertiesPanelView panelView)
        {
            var code = notification.GetCode();

            switch (code)
            {
                // A selection-filter change only flags the selection; the redraw waits for
                // OfflineSelectionChanged.
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_ModifySelectionFilter:
                    SetDocumentSelectionChanged(document, true);
                    break;
            }
        }

        private void ProcessNotificationPrimitive(PCBViewNotificationsInterface.IViewNotification_Primitive notification, RT_ClientServerInterface.IServerDocument document,
                                                  IInteractivePropertiesPanelView panelView)
        {
            var code = notification.GetCode();

            switch (code)
            {
                // Primitive changes made during the document's interactive process are ignored;
                // otherwise they are flagged for the next OfflineSelectionChanged.
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_PrimitiveChanged:
                    if (viewRepresentationService.IsInInteractiveProcess(document))
                        return;
                    SetDocumentPrimitiveChanged(document, true);
                    break;
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_SingleSelection:
                    var pcbDataObjectFactory = dataObjectFactory as PcbDataObjectFactory;
                    // The comparison with false makes a factory that is not a PcbDataObjectFactory
                    // yield null and pass; only an explicit false rejects the primitive.
                    if (pcbDataObjectFactory?.IsPrimitiveSupported(notification.GetState_IPCBPrimitive()) == false)
                        return;

                    // This shares isDefferedUpdateRequired with the library deferral, so a pending
                    // request of either kind blocks the other.
                    if (isDefferedUpdateRequired)
                    {
                        return;
                    }
                    if (viewRepresentationService.IsInInteractiveProcess(document))
                    {
                        return;
                    }
                    isDefferedUpdateRequired = true;
                    // Queued at ApplicationIdle so that a burst of single selections produces one
                    // selection-view rebuild; it clears the flag only if the panel was visible
                    // when it ran.
                    Action showSelectionView = new Action(() => 
                    {
                        if (!panelView.Visible)
                            return;
                        viewRepresentationService?.UpdateSelectionView(document);
                        isDefferedUpdateRequired = false;
                    });
                    System.Windows.Application.Current?.Dispatcher?.BeginInvoke(DispatcherPriority.ApplicationIdle, showSelectionView);
                    break;
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_AutoTraceTuning:
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_CopperPourFaceFilling:
                    var primitive = notification.GetState_IPCBPrimitive();

                    Dictionary<string, string> viewSettings = new Dictionary<string, string>();
                    // The mode value sent to the dialog follows the code: AutoTraceTuning gives
                    // "AutoTraceTuning" and CopperPourFaceFilling gives "FaceFilling".
                    if (notification.GetCode() == RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_AutoTraceTuning)
                    {
                        viewSettings.Add("Mode", "AutoTraceTuning");
                    }
                    else
                    {
                        viewSettings.Add("Mode", "FaceFilling");
                    }
                    var windowSettings = new DialogViewSettings(400, 540);
                    // Opens a dialog for the notified primitive, passing the mode and fixed
                    // DialogViewSettings as named window settings.
                    viewRepresentationService.PresentDialogWindowForPrimitive(primitive, document, viewSettings, windowSettings: windowSettings);

                    break;
            }
        }

        private void ProcessNotificationInteractiveProcess(ADNotifications.IADInteractiveProcessNotification notification, RT_ClientServerInterface.IServerDocument document,
                                                           IInteractivePropertiesPanelView panelView)
        {
            var code = notification.GetCode();
            switch (code)
            {
                case PCBViewNotificationsInterface.TInteractiveProcessNotification.eIP_WorkingObjectAppeared:
                    // Incremented before the data object is built. WorkingObjectDisappeared
                    // decrements it, and other handlers consult IsCounting to choose their update
                    // path.
                    GetDocumentCounter(document).Inc();
                    var workingObject = notification.GetState_WorkingObject();
                    // The releaser wraps the working object for the whole block and is disposed
                    // after InteractiveProcessStarted returns. The data object passed on can be
                    // null for an unsupported edited primitive.
                    using (var releaser = new ComObjectReleaser(workingObject))
                    {
                        var dataObject = CreateDataObjectForInteractiveProcess(workingObject, notification.GetState_InteractiveProcessType());
                        viewRepresentationService.InteractiveProcessStarted(dataObject, document, true);
                    }
                    break;
                case PCBViewNotificationsInterface.TInteractiveProcessNotification.eIP_WorkingObjectDisappeared:
                    //end interactive process - return to Selection view
                    GetDocumentCounter(document).Dec();
                    // Ending the process hands the panel back to the selection view.
                    viewRepresentationService.InteractiveProcessEnded(document, true, true);
                    break;
                case PCBViewNotificationsInterface.TInteractiveProcessNotification.eIP_ObjectProperty_Changed:
                    viewRepresentationService.InteractiveProcessPropertyChanged(document);
                    break;
            }
        }

        /// <summary>
        /// Routes by the notification's type string; only "melnotro.dxp.document" is handled, and
        /// all other types are ignored.
        /// </summary>
        private void ProcessTypedNotification(RT_ClientServerInterface.ITypedNotification notification, RT_ClientServerInterface.IServerDocument document,
                                              IInteractivePropertiesPanelView panelView)
        {
            switch (notification.GetNotificationType())
            {
                case "melnotro.dxp.document":
                    ProcessTypedNotificationDocument(notification, document, panelView);
                    break;
            }
        }

        private void ProcessTypedNotificationDocument(RT_ClientServerInterface.ITypedNotification notification, RT_ClientServerInterface.IServerDocument document,
                                                      IInteractivePropertiesPanelView panelView)
        {
            // Reads GetNotificationCode from the typed interface rather than GetCode used by the
            // other handlers.
            int code = notification.GetNotificationCode();
            switch (code)
            {
                case RT_ClientServerInterface.TPCBViewNotificationCode.evPcbViewNotification_ShowPrimitiveProperties_Explicit:
                    object primitive = notification.GetNotificationData();
                    ShowPrimitivePropertiesExplicit(document, primitive);
                    break;
            }
        }

        /// <summary>
        /// Normalises the payload into an array. An ISafeInterfaceList is read by index from 0 to
        /// count minus one, and any IEnumerable&lt;object&gt; is copied. Anything else, null
        /// included, becomes a single element. Example: a list with three entries gives a
        /// three-item array. The list check comes first, so a list that is also enumerable is read
        /// by index.
        /// </summary>
        private void ShowPrimitivePropertiesExplicit(RT_ClientServerInterface.IServerDocument document, object primitive)
        {

            var prims = new List<object>();
            if (primitive is ASList)
            {
                var al = primitive as ASList;
                for (var i = 0; i <= al.GetCount_ISafeInterfaceList() - 1; i++)
                {
                    prims.Add(al.Get_ISafeInterfaceList(i));
                }
            }
            else if (primitive is IEnumerable<object>)
            {
                prims.AddRange(primitive as IEnumerable<object>);
            }
            else
            {
                prims.Add(primitive);
            }      
           
            viewRepresentationService.PresentViewForPrimitives(prims.ToArray(), document, false);

        }

        /// <summary>
        /// Creates and stores a fresh Counter the first time a document is asked for, so callers
        /// never receive null.
        /// </summary>
        protected Counter GetDocumentCounter(RT_ClientServerInterface.IServerDocument document)
        {
            Counter result = null;
            if (!documentCounters.TryGetValue(document, out result))
            {
                result = new Counter();
                documentCounters.Add(document, result);
            }
            return result;
        }

        /// <summary>
        /// TryGetValue leaves the result false when the document has no entry yet.
        /// </summary>
        protected bool GetDocumentPrimitiveChanged(RT_ClientServerInterface.IServerDocument document)
        {
            bool result = false;
            documentPrimitivesChanged.TryGetValue(document, out result);
            return result;
        }

        /// <summary>
        /// Stores the value, creating the entry first when the document has none.
        /// </summary>
        protected void SetDocumentPrimitiveChanged(RT_ClientServerInterface.IServerDocument document, bool value)
        {
            if (!documentPrimitivesChanged.ContainsKey(document))
            {
                documentPrimitivesChanged.Add(document, false);
            }
            documentPrimitivesChanged[document] = value;
        }

        /// <summary>
        /// After this, a reopened document starts with a fresh counter and a cleared primitive
        /// flag.
        /// </summary>
        public override void OnClosingDocument(RT_ClientServerInterface.IServerDocument document)
        {
            documentCounters.Remove(document);
            documentPrimitivesChanged.Remove(document);
            base.OnClosingDocument(document);
        }

        /// <summary>
        /// Returns the input unchanged when the inspector filter is missing or disabled, and also
        /// for a library whose only selected item is the board. Otherwise it keeps only the items
        /// the filter allows.
        /// </summary>
        public override object[] ApplyPostSelectionFilter(RT_ClientServerInterface.IServerDocument document, object[] primitives)
        {
            var docKind = document.GetKind();

            var selectionFilter = GetInspectorSelectionFilter(docKind);
            if (selectionFilter?.GetState_Enabled() != true)
            {
                return primitives;
            }

            if (primitives.Length == 1 && docKind == "PCBLIB" && primitives[0] is PCB.IPCB_Board)
            {
                return primitives;
            }

            // Items that are not PCB primitives reach the filter as null, and the filter's answer
            // for null decides whether they stay.
            return primitives.Where(p => selectionFilter.IsSelectionAllowed(p as PCB.IPCB_Primitive)).ToArray();
        }

        /// <summary>
        /// Walks the board's selected objects by index and keeps supported ones. Filtered-out items
        /// are still returned, marked with the filteredOut flag, instead of being dropped.
        /// </summary>
        public override IEnumerable<FilteredObject> ReadSelectionFromDocumentExplicit(RT_ClientServerInterface.IServerDocument document, bool selectOriginalPrimitives)
        {
            var board = (document.GetServerModule() as PCB.IPCB_ServerInterface).GetPCBBoardByPath(document.GetFileName());
            var selection = new List<FilteredObject>();
            var selectionFilter = GetInspectorSelectionFilter(document.GetKind());
            bool needsFiltering = selectionFilter?.GetState_Enabled() == true;

            if (board != null)
            {
                for (var i = 0; i < board.SelectedObjectsCount(); i++)
                {
                    var primitive = board.GetState_SelectecObject(i);
                    if (IsPrimitiveSupported(primitive, primitive.GetState_ObjectID()))
                    {
                        // With selectOriginalPrimitives false, a member of a non-selectable union
                        // is replaced by the union, and unsupported results come back null and are
                        // skipped.
                        var selPrim = selectOriginalPrimitives ? primitive : GetLogicalPrimitiveFromSelectedPrimitive(primitive);
                        if (selPrim is not null)
                        {
                            var filteredOut = needsFiltering && !selectionFilter.IsSelectionAllowed(selPrim as PCB.IPCB_Primitive);
                            selection.Add(new FilteredObject(selPrim, filteredOut));
                        }
                    }
                }

            }

            // Distinct removes repeated entries according to FilteredObject's equality, for
            // example when several members map to the same union.
            return selection.Distinct().ToArray();
        }

        public override object GetEmptySelectionObject(RT_ClientServerInterface.IServerDocument document, out int emptySelectionAddedCount)
        {

            emptySelectionAddedCount = 1;
            return (document.GetServerModule() as PCB.IPCB_ServerInterface).GetPCBBoardByPath(document.GetFileName());
        }

        /// <summary>
        /// Resumes only when the editor view exists and implements IPauseResume; otherwise nothing
        /// happens.
        /// </summary>
        public override void ResumeInteractiveProcess(RT_ClientServerInterface.IServerDocument document)
        {
            (document.GetViewByName(GraphicalEditorViewName) as InteractionProcess.IPauseResume)?.Resume();
        }

        public override void ToggleMeasurementSystem(RT_ClientServerInterface.IServerDocument document)
        {
            var board = (document?.GetServerModule() as PCB.IPCB_ServerInterface)?.GetPCBBoardByPath(document?.GetFileName());
            if (board != null)
            {
                PCB.TUnit unit = board.GetState_DisplayUnit();
                // Imperial switches to metric, and any other unit switches to imperial.
                board.SetState_DisplayUnit(unit == PCB.TUnit.eImperial ? PCB.TUnit.eMetric : PCB.TUnit.eImperial);
                PCBInterfaces.IPCB_Board2 board2 = board as PCBInterfaces.IPCB_Board2;
                if (board2 != null)
                {
                    // Special-string bounds are recomputed after the unit change, and only on
                    // boards that implement IPCB_Board2.
                    board2.UpdateSpecialStringsBounds();
                }
            }
        }

        public PCBInterfaces.IPCB_SelectionFilter GetInspectorSelectionFilter(string documentKind)
        {
            // Yields null when the global PCB server is not an IPCBServerModule, which callers
            // treat as a disabled filter.
            return ((global::PCB.GlobalVars.PCBServer as PCBInterfaces.IPCBServerModule)?.GetInspectorSelectionFilter(documentKind));
        }

        public override IViewProvider GetViewProvider()
        {
            return viewProvider;
        }

        /// <summary>
        /// Copies go through the dialog factory when the injected factory supports it, otherwise
        /// through the base class.
        /// </summary>
        public override IDataObject CreateDataObjectFromCopyOfExternalObject(object externalObject)
        {
            var dialogDataObjectFactory = dataObjectFactory as IDialogDataObjectFactory;
            if (dialogDataObjectFactory != null)
            {
                return dialogDataObjectFactory.CreateDataObjectFromCopyOfExternalObject(externalObject);
            }
            return base.CreateDataObjectFromCopyOfExternalObject(externalObject);
        }

        /// <summary>
        /// Does nothing when the injected factory is not an IDialogDataObjectFactory;
        /// CancelChangesFromDataObject behaves the same way.
        /// </summary>
        public override void ApplyChangesFromDataObject(object originalObject, object newObject, Action action = null)
        {
            var dialogDataObjectFactory = dataObjectFactory as IDialogDataObjectFactory;
            if (dialogDataObjectFactory != null)
            {
                dialogDataObjectFactory.ApplyChangesFromDataObject(originalObject, newObject, action);
            }
        }

        public override void CancelChangesFromDataObject(object originalObject, object newObject, Action action = null)
        {
            var dialogDataObjectFactory = dataObjectFactory as IDialogDataObjectFactory;
            if (dialogDataObjectFactory != null)
            {
                dialogDataObjectFactory.CancelChangesFromDataObject(originalObject, newObject, action);
            }
        }

        /// <summary>
        /// A null document or target gives null. "document" in any letter case gives the board
        /// through GetEmptySelectionObject, with the count discarded. Any other string is tried as
        /// a smart-union index.
        /// </summary>
        public override object GetObjectByTargetObjectString(RT_ClientServerInterface.IServerDocument document, string targetObject)
        {
            if (document is null)
            {
                return null;
            }

            switch (targetObject?.ToLower())
            {
                case null:
                    return null;
                case TargetObjectDocument:
                    int empty;
                    return GetEmptySelectionObject(document, out empty);
            }

            return GetObjectOnBoardByUnionId(document, targetObject);
        }

        /// <summary>
        /// Applies view settings only when the factory implements IDialogDataObjectFactoryEx;
        /// otherwise the call has no effect.
        /// </summary>
        public void SetSettingsToDataObject(IDataObject dataObject, Dictionary<string, string> viewSettings)
        {
            var dialogDataObjectFactory = dataObjectFactory as IDialogDataObjectFactoryEx;
            if (dialogDataObjectFactory != null)
            {
                dialogDataObjectFactory.SetSettingsToDataObject(dataObject, viewSettings);
            }
        }

        #endregion

        /// <summary>
        /// Returns a smart union only when advanced via fencing is available and the id parses as
        /// an integer. For example, "12" looks up union index 12, while "abc" gives null.
        /// </summary>
        private object GetObjectOnBoardByUnionId(RT_ClientServerInterface.IServerDocument document, string id)
        {
            int unionId;
            if (PcbHelper.IsPcbAdvancedViaFencingAvailable() && int.TryParse(id, out unionId))
            {
                var board = (document.GetServerModule() as PCB.IPCB_ServerInterface).GetPCBBoardByPath(document.GetFileName());
                return (board as PCBInterfaces.IPCB_Board2).UnionManager_GetSmartUnionByIndex(unionId);
            }

            return null;
        }
    }
}
