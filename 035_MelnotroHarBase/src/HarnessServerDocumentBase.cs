/*
 * Implements the server-side document for harness wiring diagrams and harness layout drawings,
 * connecting the shared schematic command interfaces to a harness data model held in SchDocument.
 * FileLoad and FileSave pick the harness loader or writer from the document kind. Interactive
 * commands parse a "Key=Value | ..." parameter string, hit-test the click location, and then
 * change selection, drawing order or geometry through HarnessHelper, RobotManager broadcasts and
 * the undo system. Comment-thread methods keep comment objects in the document in step with the
 * comment service, and zoom commands keep the previous view in lastViewRect for the Last action.
 * GetState_ methods answer menu and toolbar queries, mostly from the selection count and the
 * ContextSensitive flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

using Basic;
using DXP;
using EDP;
using rt_basic;
using Rt_Schematic;
using RT_ClientServerInterface;
using RT_GeometryMaker;
using RT_Workspace;
using RT_VcsInterfaces;
using RT_SafeInterfaceList;
using RT_SchDataModel;
using SCHInterfaces;
using TRect = rt_basic.TRect;
using TWorkspaceObjectId = RT_Workspace.TWorkspaceObjectId;
using GlobalVars = DXP.GlobalVars;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Editor;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.DataModel.FileFormats;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.DataModel.Utils.Reviews;
using Melnotro.Har.Base.AssistantNotifications;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.Utils;

namespace Melnotro.Har.Base
{
    /// <summary>
    /// Abstract base that gathers many command and service interfaces on one document object. Most
    /// work is delegated to SchDocument, HarnessHelper and RobotManager, and the engineering-change
    /// (IECO) calls are forwarded to whatever GetECO returns. SchDocument and UndoRedo have
    /// protected setters and are never assigned here, so a derived class sets them before load,
    /// save or any command runs.
    /// </summary>
    public abstract class HarnessServerDocumentBase : DXP.ServerDocument, SCHInterfaces.ISCHDocumentCommands, SCHInterfaces.IHarnessDocumentCommands, SCHInterfaces.ISCH_DocumentInterface,
        Rt_Comments.Interfaces.ICommentedDocument2, RT_ClientServerInterface.IReleaseResources, RT_GeometryMaker.IGeometryExporter, RT_ClientServerInterface.IUndoRedoSupport, RT_ClientServerInterface.IPreviewableDocument, RT_Workspace.IECO
    {
        /// <summary>
        /// Supplies the object that receives every DM_ call below. It is called again on each
        /// forwarded call, so a derived class may return a different target over time.
        /// </summary>
        protected abstract IECO GetECO();

        #region ECO
        /// <summary>
        /// DM_Begin and DM_End are forwarded unchanged, so any pairing rule between them is the one
        /// the GetECO target enforces.
        /// </summary>
        public void DM_Begin()
        {
            GetECO().DM_Begin();
        }

        public void DM_End()
        {
            GetECO().DM_End();
        }

        /// <summary>
        /// Each Boolean DM_ method returns the target's own result without inspecting it, so the
        /// caller sees exactly what GetECO reported for the add, remove, member or change request.
        /// </summary>
        public bool DM_AddObject(TECO_Mode mode, IDMObject referenceObject)
        {
            return GetECO().DM_AddObject(mode, referenceObject);
        }

        public bool DM_RemoveObject(TECO_Mode mode, IDMObject objectToRemove)
        {
            return GetECO().DM_RemoveObject(mode, objectToRemove);
        }

        public bool DM_AddMemberToObject(TECO_Mode mode, IDMObject referenceMember, IDMObject referenceParent, IDMObject targetParent)
        {
            return GetECO().DM_AddMemberToObject(mode, referenceMember, referenceParent, targetParent);
        }

        public bool DM_RemoveMemberFromObject(TECO_Mode mode, IDMObject memberObject, IDMObject parentObject)
        {
            return GetECO().DM_RemoveMemberFromObject(mode, memberObject, parentObject);
        }

        public bool DM_ChangeObject(TECO_Mode mode, TModificationKind kind, IDMObject objectToChange, IDMObject referenceObject, IUpdateParameterOptions updateParameterOptions)
        {
            return GetECO().DM_ChangeObject(mode, kind, objectToChange, referenceObject, updateParameterOptions);
        }
        #endregion

        /// <summary>
        /// The harness data model behind this document. FileLoad, FileSave and almost every command
        /// dereference it directly; only IsEditableInCurrentView and ChangeObjectGraphically test
        /// it for null.
        /// </summary>
        protected SCHInterfaces.ISchDocument SchDocument { get; set; }
        /// <summary>
        /// Undo stack wrapper read by GetUndoRedo, Undo, Redo and their state queries, and disposed
        /// in ReleaseResources. CreateUndoRedo builds a new one from HarnessHelper but does not
        /// store it here.
        /// </summary>
        protected ComWrapper<SCHInterfaces.IUndoRedo> UndoRedo { get; set; }

        /// <summary>
        /// Assigned only in the constructor, and only when the server module also implements
        /// IRobotManager; otherwise it stays null. It carries the changing/changed and
        /// protect/allow broadcasts that bracket loads and edits.
        /// </summary>
        protected ComWrapper<SCHInterfaces.IRobotManager> RobotManager
        {
            get;
        }

        /// <summary>
        /// Helper supplied at construction that does the interactive pieces: location and rectangle
        /// picking, aligners, selectors, draggers, lock confirmations, undo flushing and
        /// comment-thread activation.
        /// </summary>
        private IHarnessCoreHelper HarnessHelper
        {
            get;
        }

        /// <summary>
        /// Receives the document-loading report from PrepareForCompiling, with the project path,
        /// document path and harness data object.
        /// </summary>
        private IHarnessChangesWatcher HarnessChangesWatcher
        {
            get;
        }

        /// <summary>
        /// Thread id returned by HarnessHelper when a comment thread is activated.
        /// ClearCommentThreads resets it to empty.
        /// </summary>
        private string CurrentPopupCommentThreadId
        {
            get;
            set;
        }

        /// <summary>
        /// Command manager used only by RotateSelectedObjects, which runs one transaction through
        /// it: begin, set selection, rotate, update data, store changes.
        /// </summary>
        private readonly SCHInterfaces.ISchCommandManagerExt commandManager = new EngineObjectsCommandManager();
        /// <summary>
        /// Scope value held for GetDocumentScope and SetDocumentScope. It starts as the focused
        /// document, and no other member of this class reads it.
        /// </summary>
        private TChosenDocumentScope documentScope = TChosenDocumentScope.cFocusedDocument;
        /// <summary>
        /// View rectangle saved before a view-changing zoom and restored by Zoom_Last. While it
        /// still equals the empty sentinel, GetState_Zoom disables the Last action.
        /// </summary>
        private TCoordRect lastViewRect = RtSchematicExt.EmptyLastZoomRectangle;

        /// <summary>
        /// Stores the two helpers and wraps the server module as the robot manager when the module
        /// supports that interface. SchDocument and UndoRedo are not set here.
        /// </summary>
        public HarnessServerDocumentBase(IServerModule serverModule, IHarnessCoreHelper harnessHelper, IHarnessChangesWatcher harnessChangesWatcher, string kind, string fileName) : base(serverModule, kind, fileName)
        {
            HarnessHelper = harnessHelper;
            HarnessChangesWatcher = harnessChangesWatcher;
            if (serverModule is IRobotManager robotManager)
            {
                RobotManager = new ComWrapper<SCHInterfaces.IRobotManager>(robotManager);
            }
        }

        /// <summary>
        /// Broadcasts a loaded-document notification naming this document to every listener of the
        /// client. When GlobalVars.Client is null it returns without sending, so the method can be
        /// called in a host that has no client.
        /// </summary>
        protected void SendDocumentCreatedNotification()
        {
            if (GlobalVars.Client == null) 
            {
                return;
            }

            INotification documentLoadedNotification =
                new DocumentNotification(TDocNotificationType.cDocNotifyLoaded, this);
            GlobalVars.Client.BroadcastNotification(documentLoadedNotification);
        }

        /// <summary>
        /// Loads the harness file into SchDocument. It fails early when the file is absent or its
        /// name maps to no harness serializer. Otherwise it disables drawing, loads by document
        /// kind and moves the template to the start of the object list. On every path past the
        /// serializer check it then re-enables drawing, prepares drawing and compiling, and marks
        /// the document loaded with a full view update. The loader's result is returned.
        /// </summary>
        protected override bool FileLoad()
        {
            bool success;
            string fileName = GetDocumentName();
            //Set the save flag to false
            SchDocument.SetState_ModifiedInLoad(false);
            // The modified-in-load flag is cleared before this check, so a missing file still
            // leaves it false.
            if (!File.Exists(fileName))
            {
                return false;
            }

            TSerializerType serializer;
            // The serializer type is derived from the file name alone. An unrecognized name
            // returns false before any load-state flag has been changed.
            if (!FileFormatUtils.GetHarnessSerializerFromFileName(fileName, out int version, out serializer))
            {
                return false;
            }
            // InFileLoad and disabled drawing stay set for the whole load and are undone in the
            // finally block below, so an exception from the loader still restores them.
            SchDocument.SetState_InFileLoad(true);
            SchDocument.SetState_EnableDraw(false);
            SchDocument.SetState_DocumentName(fileName);

            // Broadcasts ChangingDocument before the load. The matching ChangedDocument is the
            // first thing sent in the finally block, so listeners see both messages once the try
            // block is entered.
            RobotManager.Value.SendMessage(Rt_Schematic.Consts.c_FromSystem, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_ChangingDocument, Rt_Schematic.Consts.c_NoEventData);
            try
            {
                // Only the two harness kinds can be loaded. The kind string selects which
                // HarnessSaveLoadUtils loader runs; both use the SCHDOC format version and the
                // same trailing flag.
                if (GetKind() == "HarnessWiringDiagram")
                {
                    success = HarnessSaveLoadUtils.Instance.LoadHarnessWiringDiagram(SchDocument, fileName, serializer, TFileFormatVersion.SCHDOC, true);
                }
                else if (GetKind() == "HarnessLayoutDrawing")
                {
                    success = HarnessSaveLoadUtils.Instance.LoadHarnessLayoutDrawing(SchDocument, fileName, serializer, TFileFormatVersion.SCHDOC, true);
                }
                else
                {
                    // Returning here still runs the finally block. An unknown kind therefore also
                    // re-enables drawing, prepares the document and sets SuccessfullyLoaded before
                    // false is returned.
                    return false;
                }

                //Set Object Positions in Behind and In Front
                SchDocument.MoveTemplateToBeginning();
            }
            finally
            {
                RobotManager.Value.SendMessage(Rt_Schematic.Consts.c_FromSystem, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_ChangedDocument, Rt_Schematic.Consts.c_NoEventData);
                // The inner try keeps SetState_SuccessfullyLoaded and the full view update running
                // even if re-enabling state, PrepareForDrawing or PrepareForCompiling throws.
                try
                {
                    SchDocument.SetState_EnableDraw(true);
                    SchDocument.SetState_InFileLoad(false);
                    // PrepareForDrawing runs only after drawing is back on and InFileLoad is off,
                    // so sheet style and sizes are computed on the loaded data.
                    // PrepareForCompiling then reports the load to the changes watcher.
                    PrepareForDrawing();
                    PrepareForCompiling();
                }
                finally
                {
                    SchDocument.SetState_SuccessfullyLoaded(true);
                    SchDocument.GetState_ViewNotifier().Notify_FullUpdate();
                }
            }

            return success;
        }

        /// <summary>
        /// Writes the document with the writer that matches GetKind(). The serializer comes from
        /// the requested save kind, while the writer is chosen from the document's own kind. Any
        /// document kind other than the two harness kinds returns false without writing.
        /// </summary>
        protected override bool FileSave(string kind)
        {
            string fileName = GetDocumentName();
            TSerializerType serializer = HarnessSaveLoadUtils.Instance.GetSerializerType(kind);
            if (GetKind() == "HarnessWiringDiagram")
            {
                return HarnessSaveLoadUtils.Instance.SaveHarnessWiringDiagram(SchDocument, fileName, serializer, TFileFormatVersion.SCHDOC, true);
            }
            if (GetKind() == "HarnessLayoutDrawing")
            {
                return HarnessSaveLoadUtils.Instance.SaveHarnessLayoutDrawing(SchDocument, fileName, serializer, TFileFormatVersion.SCHDOC, true);
            }

            return false;
        }

        /// <summary>
        /// Document path used by load, save, the zoom focus check and compile preparation. It is
        /// the server document's file name.
        /// </summary>
        public string GetDocumentName()
        {
            return GetFileName();
        }

        /// <summary>
        /// Base answer for the window kind; it is virtual, so a derived document can return its own
        /// value.
        /// </summary>
        public virtual int GetLocalWindowKind()
        {
            return 0;
        }

        /// <summary>
        /// Unwraps the undo stack. The UndoRedo wrapper has to exist before Undo, Redo or their
        /// state queries call this.
        /// </summary>
        public IUndoRedo GetUndoRedo()
        {
            return UndoRedo.Value;
        }

        public void DoNotUse_GetPanel_3()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// GetData, GetIData and GetIDataWrapped all return the same SchDocument reference.
        /// </summary>
        public ISchDocument GetData()
        {
            return SchDocument;
        }

        public ISchLib GetSchLib()
        {
            throw new System.NotImplementedException();
        }

        public ISheet GetSheet()
        {
            throw new System.NotImplementedException();
        }
        /// <summary>
        /// Scans this document's views in index order and returns the first one that is a graphical
        /// schematic view, or null when there is none. GenerateDocumentPreview relies on that null
        /// to report failure.
        /// </summary>
        public SCHInterfaces.ISCH_GraphicalViewInterface GetFirstGraphicalView()
        {
            int count = GetCount();
            for (int idx = 0; idx < count; ++idx)
            {
                if (GetView(idx) is SCHInterfaces.ISCH_GraphicalViewInterface view)
                {
                    return view;
                }
            }
            return null;
        }
        public ISCHFilter_ViewInterface GetFilterView()
        {
            throw new System.NotImplementedException();
        }
        public ISchDocument GetIData()
        {
            return SchDocument;
        }

        public ISchLib GetISchLibrary()
        {
            throw new System.NotImplementedException();
        }

        public ISheet GetISchSheet()
        {
            throw new System.NotImplementedException();
        }

        public ISchDocument GetIDataWrapped()
        {
            return SchDocument;
        }

        /// <summary>
        /// Answers null, so a caller asking for the wrapped library sees no library for this
        /// document.
        /// </summary>
        public ISchLib GetISchLibraryWrapped()
        {
            return null;
        }

        public ISheet GetISchSheetWrapped()
        {
            throw new System.NotImplementedException();
        }
        public void SetGridToCurrentGridPreset(RT_ClientServerInterface.IServerDocumentView argView)
        {
            throw new System.NotImplementedException();
        }

        #region ReleaseToTC
        public bool LinkDocumentToReleaseVault(string argParameters, ref string argErrorMsg)
        {
            throw new System.NotImplementedException();
        }

        public bool ReleaseDocument(string argParameters, ref string argErrorMsg)
        {
            throw new System.NotImplementedException();
        }
        #endregion

        #region Templates
        public void RefreshTemplatesList()
        {
            throw new System.NotImplementedException();
        }

        public void RefreshTemplatesList(bool argForceRefresh)
        {
            throw new System.NotImplementedException();
        }

        public bool UseTemplatesFromServer()
        {
            throw new System.NotImplementedException();
        }

        public IInterfaceList GetLocalTemplates()
        {
            throw new System.NotImplementedException();
        }

        public IInterfaceList GetServerTemplates()
        {
            throw new System.NotImplementedException();
        }

        public void ClearTemplate(bool argSilent)
        {
            throw new System.NotImplementedException();
        }

        public void SetTemplateFromFile(string argFileName, bool argRunSilent)
        {
            throw new System.NotImplementedException();
        }

        public void SetTemplateFromVault(string argHRID)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns the scope last stored by SetDocumentScope, or the focused-document default.
        /// </summary>
        public TChosenDocumentScope GetDocumentScope()
        {
            return documentScope;
        }

        public void SetDocumentScope(TChosenDocumentScope value)
        {
            documentScope = value;
        }
        #endregion

        public void AddComponentPart(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ManageUnions(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void AddRemoveLibraryInSchEditor(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void CreateLibraryFromProject(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Runs one alignment on the current selection through an object aligner that HarnessHelper
        /// builds. Nothing happens when the document is not editable. The Action parameter is
        /// compared without regard to case. For example "Action=left" calls AlignLeft and "Dialog"
        /// opens the general aligner; a missing or unrecognized action also falls through to
        /// AlignObjects.
        /// </summary>
        public void AlignObjects(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder parameters)
        {
            if (!SchDocument.GetState_IsEditable())
            {
                return;
            }
            // The aligner is created for SchDocument cast to ISch_Document. The using block
            // disposes the wrapper on every return path below.
            using (ComWrapper<SCHInterfaces.IObjectAligner> objectAligner =
                new ComWrapper<SCHInterfaces.IObjectAligner>(HarnessHelper.CreateObjectAligner(SchDocument as ISch_Document) as SCHInterfaces.IObjectAligner))
            {
                Dictionary<string, string> parameterList = ParameterUtils.ParseParametersStateString(parameters.ToString());
                if (parameterList.TryGetValue("Action", out string action))
                {
                    if (string.Equals(action, "Top", StringComparison.OrdinalIgnoreCase))
                    {
                        objectAligner.Value.AlignTop();
                        return;
                    }
                    if (string.Equals(action, "Bottom", StringComparison.OrdinalIgnoreCase))
                    {
                        objectAligner.Value.AlignBottom();
                        return;
                    }
                    if (string.Equals(action, "Left", StringComparison.OrdinalIgnoreCase))
                    {
                        objectAligner.Value.AlignLeft();
                        return;
                    }
                    if (string.Equals(action, "Right", StringComparison.OrdinalIgnoreCase))
                    {
                        objectAligner.Value.AlignRight();
                        return;
                    }
                    if (string.Equals(action, "CenterHorizontal", StringComparison.OrdinalIgnoreCase))
                    {
                        objectAligner.Value.AlignCenterHorizontal();
                        return;
                    }
                    if (string.Equals(action, "CenterVertical", StringComparison.OrdinalIgnoreCase))
                    {
                        objectAligner.Value.AlignCenterVertical();
                        return;
                    }                    
                    if (string.Equals(action, "SpaceEquallyHorizontal", StringComparison.OrdinalIgnoreCase))
                    {
                        objectAligner.Value.AlignSpaceEquallyHorizontal();
                        return;
                    }
                    if (string.Equals(action, "SpaceEquallyVertical", StringComparison.OrdinalIgnoreCase))
                    {
                        objectAligner.Value.AlignSpaceEquallyVertical();
                        return;
                    }
                    if (string.Equals(action, "Dialog", StringComparison.OrdinalIgnoreCase))
                    {
                        objectAligner.Value.AlignObjects();
                        return;
                    }
                    if (string.Equals(action, "Grid", StringComparison.OrdinalIgnoreCase))
                    {
                        objectAligner.Value.AlignObjectsOnGrid();
                        return;
                    }
                }

                objectAligner.Value.AlignObjects();
            }
        }

        public void AskForXYLocation(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Repeatedly asks the user for a location and moves the object hit there to the end of its
        /// container's object list. The loop ends when the user cancels the pick, when nothing is
        /// hit, or when the hit is the harness document object itself.
        /// </summary>
        public void BringObjectToFront(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder argParameters)
        {
            if (!(view is ISCH_GraphicalViewInterface graphicalInterface))
            {
                return;
            }
            TLocation location = new TLocation();
            // location is passed by ref, so each pick starts from the previous one. ChooseLocation
            // returning false is the normal way out of the loop.
            while (HarnessHelper.ChooseLocation(graphicalInterface, Resources.ChooseObjectToBringToFront, ref location))
            {
                using (ComWrapper<SCHInterfaces.ISchHitTest> schHitTest = CreateAccessibleHitTest(location))
                {
                    IGraphicalObject hitObject = schHitTest.Value.GetObject_AskUserIfAmbiguous();
                    // A hit on the wiring-diagram or layout-drawing object itself ends the command
                    // instead of reordering the document.
                    if (hitObject == null || IsHarnessDocument(hitObject.GetState_ObjectId()))
                    {
                        break;
                    }
                    // The protect and allow messages bracket the reorder. The finally block sends
                    // AllowModifications even if the move throws, so the object is not left
                    // protected.
                    RobotManager.Value.SendMessage(hitObject, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_ProtectAgainstModifications, Rt_Schematic.Consts.c_NoEventData);
                    try
                    {
                        // An object inside another container is reordered within that container. A
                        // top-level object (no container) is reordered in the document's own list.
                        if (hitObject.GetState_Container() != null)
                        {
                            hitObject.GetState_Container().MoveObjectToEnd(hitObject);
                        }
                        else
                        {
                            SchDocument.MoveObjectToEnd(hitObject);
                        }
                    }
                    finally
                    {
                        RobotManager.Value.SendMessage(hitObject, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_AllowModifications, Rt_Schematic.Consts.c_NoEventData);
                    }                    

                    // After the move the object recomputes its size and is redrawn. The undo step
                    // is flushed unless a group undo is open, and the outermost graphical
                    // container is invalidated so parents repaint as well.
                    hitObject.SetState_xSizeySize();
                    hitObject.GraphicallyInvalidate();
                    HarnessHelper.FlushUndoIfNotGroupUndo();
                    InvalidateContainer(hitObject);
                }
            }
        }

        /// <summary>
        /// Two-pick variant: the first pick chooses the object to move and the second chooses the
        /// reference. The first object is then moved relative to the second with
        /// MoveObjectBehindReference. Picking nothing, or the same object twice, ends the command.
        /// </summary>
        public void BringObjectToFrontOf(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder argParameters)
        {
            if (!(view is ISCH_GraphicalViewInterface graphicalInterface))
            {
                return;
            }
            TLocation location = new TLocation();
            while (HarnessHelper.ChooseLocation(graphicalInterface, Resources.ChooseObjectToBringToFront, ref location))
            {
                using (ComWrapper<SCHInterfaces.ISchHitTest> firstSchHitTest = CreateAccessibleHitTest(location))
                {
                    IGraphicalObject firstHitObject = firstSchHitTest.Value.GetObject_AskUserIfAmbiguous();
                    if (firstHitObject == null)
                    {
                        break;
                    }
                    // The second pick reuses location, so it starts where the first click was.
                    // Cancelling it returns to the outer loop, which asks for a new first object.
                    if (HarnessHelper.ChooseLocation(graphicalInterface, Resources.ChooseObjectToBringToFrontOf, ref location))
                    {
                        using (ComWrapper<SCHInterfaces.ISchHitTest> secondSchHitTest = CreateAccessibleHitTest(location))
                        {
                            IGraphicalObject secondHitObject = secondSchHitTest.Value.GetObject_AskUserIfAmbiguous();
                            if (secondHitObject == null || firstHitObject == secondHitObject)
                            {
                                break;
                            }
                            RobotManager.Value.SendMessage(firstHitObject, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_ProtectAgainstModifications, Rt_Schematic.Consts.c_NoEventData);
                            try
                            {
                                if (firstHitObject.GetState_Container() != null)
                                {
                                    firstHitObject.GetState_Container().MoveObjectBehindReference(firstHitObject, secondHitObject);
                                }
                                else
                                {
                                    SchDocument.MoveObjectBehindReference(firstHitObject, secondHitObject);
                                }
                            }
                            finally
                            {
                                RobotManager.Value.SendMessage(firstHitObject, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_AllowModifications, Rt_Schematic.Consts.c_NoEventData);
                            }

                            // Unlike BringObjectToFront, this path does not recompute the object's
                            // size; it invalidates the outermost container and then flushes the
                            // undo step.
                            InvalidateContainer(firstHitObject);
                            HarnessHelper.FlushUndoIfNotGroupUndo();
                        }
                    }
                }
            }
        }

        public void ChangeComponentName(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ChangeCurrentTemplate(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ChangeObject(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Handles a mouse press that may start an edit. It hit-tests the click, then edits a
        /// selected object's handle, drags or replicates a multi-object selection, edits a single
        /// object, or starts an area selection. All of this runs inside process-control and
        /// view/selection update brackets, which the finally blocks close in reverse order.
        /// </summary>
        public void ChangeObjectGraphically(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (!(view is ISCH_GraphicalViewInterface graphicalInterface))
            {
                return;
            }
            SCHInterfaces.ISelectedObjects selectedObjects = SchDocument.GetState_SelectedObjects();
            SCHInterfaces.IViewNotifier notifier = SchDocument.GetState_ViewNotifier();
            // PreProcess pairs with PostProcess in the outermost finally, so the process state is
            // restored even when the hit test or the edit throws.
            GetServerModule().GetProcessControl().PreProcess(view, parameters);
            try
            {
                // Notify_BeginUpdate and selectedObjects.BeginUpdate batch view and selection
                // notifications. Their EndUpdate calls run innermost first: selection, then view.
                notifier.Notify_BeginUpdate();
                try
                {
                    selectedObjects.BeginUpdate();
                    try
                    {
                        TLocation location = new TLocation() { X = graphicalInterface.GetState_CursorClickPositionX(), Y = graphicalInterface.GetState_CursorClickPositionY() };
                        // The click position comes from the view's stored click coordinates. The
                        // hit test is created through CreateUseHandle on SchDocument for this view
                        // and location.
                        using (ComWrapper<SCHInterfaces.ISchHitTest> schHitTest = new ComWrapper<ISchHitTest>(((ISch_Document)SchDocument).CreateUseHandle(SchDocument as ISch_GraphicalObject, view, location) as SCHInterfaces.ISchHitTest))
                        {
                            // When the hit test reports selected objects under the click, a handle
                            // hit takes priority. Without a handle hit, a multi-object selection
                            // is modified as a group and a single selected object is edited alone.
                            if (schHitTest.Value.SelectedObjectsCount() > 0)
                            {
                                IGraphicalObject topHandleObject = schHitTest.Value.GetTopSelectedObjectHitOnHandle(graphicalInterface);
                                if (topHandleObject != null)
                                {
                                    GraphicallyModifyObject(location, graphicalInterface, topHandleObject, true);
                                }
                                else
                                {
                                    if (selectedObjects.Count() > 1)
                                    {
                                        GraphicallyModifySelectedObjects(location, graphicalInterface);
                                        // SchDocument is checked again after the group
                                        // modification, and the method returns if it has become
                                        // null.
                                        if (SchDocument == null)
                                        {
                                            return;
                                        }
                                        // i holds the selection count read once before the loop.
                                        // For each selected parameter whose container is a
                                        // library, that library's parameters are resynchronized.
                                        for (int i = selectedObjects.Count(), j = 0; j < i; j++)
                                        {
                                            SCHInterfaces.IGraphicalObject graphicalObject = selectedObjects.At(j);
                                            if (graphicalObject.GetState_Container() is ISchLib schLib)
                                            {
                                                if (graphicalObject is SCHInterfaces.ISchParameter parameter)
                                                {
                                                    schLib.SynchronizeLibraryParameters(parameter);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        GraphicallyModifyObject(location, graphicalInterface, schHitTest.Value.GetTopSelectedObject(), false);
                                    }
                                }
                            }
                            else
                            {
                                // No selected object was hit. Locked objects are dropped when the
                                // preference protects them, and then non-selectable ones, before
                                // the remaining hits are counted.
                                if (SchDataPreferences.Instance.GetProtectGraphicallyLockedObjects())
                                {
                                    schHitTest.Value.RemoveLockedObjects();
                                }
                                schHitTest.Value.RemoveNonSelectableObjects();
                                // An empty hit starts HarnessHelper's select-inside from the click
                                // location, with the last argument false, and returns without
                                // editing anything.
                                if (schHitTest.Value.HitObjectsCount() == 0)
                                {
                                    HarnessHelper.SelectObjectsInside(location, this, view, false);
                                    return;
                                }
                                // With exactly one candidate its top object is edited. With
                                // several, the hit test's highest-priority object is edited.
                                if (schHitTest.Value.HitObjectsCount() == 1)
                                {
                                    GraphicallyModifyObject(location, graphicalInterface, schHitTest.Value.GetTopObject(), false);
                                }
                                else
                                {
                                    GraphicallyModifyObject(location, graphicalInterface, schHitTest.Value.GetHighestPriorityObject(), false);
                                }
                            }
                        }
                    }
                    finally
                    {
                        selectedObjects.EndUpdate();
                    }
                }
                finally
                {
                    notifier.Notify_EndUpdate();
                }
            }
            finally
            {
                GetServerModule().GetProcessControl().PostProcess(view, parameters);
            }
        }

        /// <summary>
        /// Clears the selection only when the click-clears-selection preference is on and Shift is
        /// up, so Shift-clicks keep adding to the selection.
        /// </summary>
        private void ClearAllSelectedObjectsIfPossible()
        {
            if (SchDataPreferences.Instance.GetClickClearsSelection() && !ShiftKeyDown())
            {
                SchDocument.GetState_SelectedObjects().Clear();
            }
        }

        #region CommentThreads
        /// <summary>
        /// Closes any open comment popup and forgets the popup thread id. It then removes every
        /// object of the comment kind from the document and redraws the current view when that view
        /// is a graphical schematic view.
        /// </summary>
        public void ClearCommentThreads()
        {
            IoCProvider.Resolve<Rt_Comments.Interfaces.ICommentService>().CloseActiveCommentThreadPopup();
            CurrentPopupCommentThreadId = string.Empty;

            SchDocument.UnregisterAndFreeAllObjectsOfKind(TObjectId.cSCoComment);

            if (GlobalVars.Client.GetCurrentView() is ISCH_GraphicalViewInterface graphicalInterface)
            {
                graphicalInterface.Redraw();
            }
        }

        /// <summary>
        /// Replaces all comment objects. Everything is cleared first, each thread is added without
        /// its own redraw, and a single redraw runs at the end. An empty list leaves the document
        /// without comments.
        /// </summary>
        public void SetCommentThreads(Rt_Comments.Interfaces.ICommentThreadList threads)
        {
            ClearCommentThreads();

            for (int index = 0; index < threads.GetCount(); index++)
            {
                AddCommentThreadInternal(threads.GetThread(index), false);
            }

            if (GlobalVars.Client.GetCurrentView() is ISCH_GraphicalViewInterface graphicalInterface)
            {
                graphicalInterface.Redraw();
            }
        }

        public void AddCommentThread(Rt_Comments.Interfaces.ICommentThread thread)
        {
            AddCommentThreadInternal(thread, true);
        }

        /// <summary>
        /// Removes each top-level comment object whose thread id equals threadId (ordinal,
        /// case-sensitive) and tells the view it was deleted. Every other comment object is
        /// invalidated so it repaints, and then the current view is redrawn.
        /// </summary>
        public void RemoveCommentThread(string threadId)
        {
            foreach (SCHInterfaces.ICommentThread commentThread in SchIterator.GetObjects<SCHInterfaces.ICommentThread>(SchDocument, TLookupDepth.cTopLevel, TObjectId.cSCoComment))
            {
                if (string.Equals(commentThread.GetThreadId(), threadId))
                {
                    SchDocument.RemoveContainedObject(commentThread);

                    SchDocument.GetState_ViewNotifier().Notify_DeleteGrafObject(commentThread);
                }
                else
                {
                    commentThread.GraphicallyInvalidate();
                }
            }

            if (GlobalVars.Client.GetCurrentView() is ISCH_GraphicalViewInterface graphicalInterface)
            {
                graphicalInterface.Redraw();
            }
        }

        /// <summary>
        /// Finds the first top-level comment object with the same thread id and refreshes it from
        /// the given thread. An unknown id changes nothing, but the view is still redrawn.
        /// </summary>
        public void UpdateCommentThread(Rt_Comments.Interfaces.ICommentThread thread)
        {
            foreach (SCHInterfaces.ICommentThread commentThread in SchIterator.GetObjects<SCHInterfaces.ICommentThread>(SchDocument, TLookupDepth.cTopLevel, TObjectId.cSCoComment))
            {
                if (string.Equals(commentThread.GetThreadId(), thread.GetThreadId()))
                {
                    commentThread.SetState(SchDocument, thread);
                    break;
                }
            }

            if (GlobalVars.Client.GetCurrentView() is ISCH_GraphicalViewInterface graphicalInterface)
            {
                graphicalInterface.Redraw();
            }
        }

        /// <summary>
        /// True when CommentUtils finds a comment object with this id in the document.
        /// </summary>
        public bool IsCommentThreadAdded(string threadId)
        {
            return CommentUtils.FindCommentThreadById(SchDocument, threadId) != null;
        }

        /// <summary>
        /// Both activation methods store the id that HarnessHelper returns, so
        /// CurrentPopupCommentThreadId reflects what the helper actually activated.
        /// </summary>
        public void SetActiveCommentThreadShowPopup(string threadId, int posX, int posY)
        {
            CurrentPopupCommentThreadId = HarnessHelper.SetActiveCommentThreadShowPopup(this, threadId, posX, posY);
        }

        public void SetActiveCommentThread(string threadId, bool showPopup)
        {
            CurrentPopupCommentThreadId = HarnessHelper.SetActiveCommentThread(this, threadId, showPopup);
        }

        /// <summary>
        /// Deactivates by activating the empty id without a popup.
        /// </summary>
        public void ClearActiveCommentThread()
        {
            SetActiveCommentThread(string.Empty, false);
        }

        /// <summary>
        /// Creates a comment object from the factory, fills it from the service thread, adds it to
        /// the document and notifies the view. If the factory does not return a comment thread, the
        /// call does nothing. needRedraw lets SetCommentThreads batch many additions into one
        /// redraw.
        /// </summary>
        private void AddCommentThreadInternal(Rt_Comments.Interfaces.ICommentThread thread, bool needRedraw)
        {
            SCHInterfaces.ICommentThread commentThread = ObjectsFactory.Instance.CreateObjectById(TObjectId.cSCoComment, 0) as SCHInterfaces.ICommentThread;
            if (commentThread == null)
            {
                return;
            }

            commentThread.SetState(SchDocument, thread);

            SchDocument.AddContainedObject(commentThread);

            SchDocument.GetState_ViewNotifier().Notify_AddGrafObject(commentThread);
            commentThread.GraphicallyInvalidate();

            if (needRedraw)
            {
                if (GlobalVars.Client.GetCurrentView() is ISCH_GraphicalViewInterface graphicalInterface)
                {
                    graphicalInterface.Redraw();
                }
            }
        }
        #endregion

        /// <summary>
        /// Tries in-place text editing only when the in-place preference is on and either Shift is
        /// up or the must-hold-Shift-to-select preference is set. Returns whether the editor
        /// handled the edit; every other case returns false.
        /// </summary>
        private bool EditObjectTextInPlace(SCHInterfaces.IGraphicalObject hitObject, ISCH_GraphicalViewInterface graphicalInterface)
        {
            if (!ShiftKeyDown() || SchDataPreferences.Instance.GetMustHoldShiftToSelect())
            {
                if (SchDataPreferences.Instance.GetRunInplaceEditing())
                {
                    return graphicalInterface.ObjectEditor().EditTextInplace(hitObject, graphicalInterface);
                }
            }
            return false;
        }


        /// <summary>
        /// Applies a single click to one hit object. Clicking an already selected object tries
        /// in-place text editing, Shift-click adds the object, and a plain click replaces the
        /// selection and activates or clears the matching comment thread. Null, the document itself
        /// and disabled objects are ignored.
        /// </summary>
        private void ChangeSelectionOrEditTextInPlace(SCHInterfaces.IGraphicalObject hitObject, ISCH_GraphicalViewInterface graphicalInterface)
        {
            if (hitObject == null)
            {
                return;
            }
            if (hitObject == SchDocument)
            {
                return;
            }
            if (hitObject.GetState_Disabled())
            {
                return;
            }
            TLocation location = new TLocation() { X = graphicalInterface.GetState_CursorClickPositionX(), Y = graphicalInterface.GetState_CursorClickPositionY() };
            ISelectedObjects selectedObjects = SchDocument.GetState_SelectedObjects();
            selectedObjects.BeginUpdate();
            try
            {
                // SetSelectionWithHitLocation(false, location) runs on an already selected object
                // when in-place editing did not happen. It also runs when Shift is held, the
                // must-hold-Shift preference is on and the object's kind is in the hold-Shift set.
                if (selectedObjects.Includes(hitObject))
                {
                    if (!EditObjectTextInPlace(hitObject, graphicalInterface) || (ShiftKeyDown() && SchDataPreferences.Instance.GetMustHoldShiftToSelect() && SchDataPreferences.Instance.GetHoldShiftToSelectObjectSet().ContainsValue(hitObject.GetState_ObjectId())))
                    {
                        hitObject.SetSelectionWithHitLocation(false, location);
                    }
                }
                else if (ShiftKeyDown())
                {
                    hitObject.SetState_Selection(true);
                }
                else
                {
                    // A plain click first clears the selection if the preference allows. It then
                    // activates the thread of a comment or comment child, or clears the active
                    // thread for any other object.
                    ClearAllSelectedObjectsIfPossible();
                    if (hitObject is SCHInterfaces.ICommentThread commentThread)
                    {
                        SetActiveCommentThread(commentThread.GetThreadId(), true);
                    }
                    else if (hitObject is SCHInterfaces.ICommentThreadChild commentThreadChild)
                    {
                        SetActiveCommentThread(commentThreadChild.GetCommentThread().GetThreadId(), true);
                    }
                    else
                    {
                        ClearActiveCommentThread();
                    }

                    // The object is selected unless the must-hold-Shift preference is on and its
                    // kind is in the hold-Shift set. With that preference on, an object whose kind
                    // is in the set stays unselected after a plain click.
                    if (!SchDataPreferences.Instance.GetMustHoldShiftToSelect() || SchDataPreferences.Instance.GetHoldShiftToSelectObjectSet().ContainsValue(hitObject.GetState_ObjectId()) == false)
                    {
                        hitObject.SetState_Selection(true);
                    }
                }
            }
            finally
            {
                selectedObjects.EndUpdate();
            }
        }
        
        /// <summary>
        /// Builds the kinds a click may select: all spatial kinds plus the harness kind, plus both
        /// comment kinds when comments are shown. When must-hold-Shift is on and Shift is up, only
        /// kinds outside the hold-Shift set remain. For example, if that set holds the comment
        /// kind, comments cannot be picked without Shift.
        /// </summary>
        private Rt_Schematic.TObjectSet GetSelectableObjectsSet()
        {
            Rt_Schematic.TObjectId[] objectIds = RtSchematicExt.SpatialObjectsSet.ToArray();
            TObjectSet selectableObjects = new TObjectSet(objectIds);
            selectableObjects.Set(TObjectId.cSCoHarness);
            if (HarnessHelper.GetShowCommentThreads())
            {
                selectableObjects.Set(TObjectId.cSCoCommentChild);
                selectableObjects.Set(TObjectId.cSCoComment);
            }
            if (SchDataPreferences.Instance.GetMustHoldShiftToSelect() && !ShiftKeyDown())
            {
                Rt_Schematic.TObjectSet ignoreSet = new Rt_Schematic.TObjectSet();
                foreach (var id in selectableObjects.GetValues())
                {
                    if (!SchDataPreferences.Instance.GetHoldShiftToSelectObjectSet().ContainsValue(id))
                    {
                        ignoreSet.Set(id);
                    }
                }
                selectableObjects = ignoreSet;
            }
            return selectableObjects;
        }
        #region Context menu actions
        /// <summary>
        /// Handles a click in a graphical view. A hit on a collapse button toggles that object.
        /// Otherwise the click selects, edits in place, or selects the object below the bottom-most
        /// selected one under the cursor. Process control brackets the work as in
        /// ChangeObjectGraphically.
        /// </summary>
        public void ChangeObjectGraphicallyOrSetFocus(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (!(view is ISCH_GraphicalViewInterface graphicalInterface))
            {
                return;
            }
            GetServerModule().GetProcessControl().PreProcess(view, parameters);
            try
            {
                TLocation location = new TLocation() { X = graphicalInterface.GetState_CursorClickPositionX(), Y = graphicalInterface.GetState_CursorClickPositionY() };

                // The comment kind is passed as not-to-ignore when comments are shown, next to the
                // selectable set built from preferences and the Shift key.
                Rt_Schematic.TObjectSet notIgnoreObjectSet;
                notIgnoreObjectSet = new TObjectSet();
                if (HarnessHelper.GetShowCommentThreads())
                {
                    notIgnoreObjectSet.Set(TObjectId.cSCoComment);
                }

                TObjectSet selectableObjects = GetSelectableObjectsSet();
                // The filtered hit test takes both sets by ref. The using block disposes it on
                // every return.
                using (ComWrapper<SCHInterfaces.ISchHitTest> schHitTest = new ComWrapper<ISchHitTest>(((ISch_Document)SchDocument).CreateFilteredHitTest(THitTestMode.htmAll, location, ref selectableObjects, ref notIgnoreObjectSet, true, true) as SCHInterfaces.ISchHitTest))
                {
                    // Collapse toggling needs the full functionality license level. The checks run
                    // in the fixed order note, rectangle, polygon, RTF link, and the first button
                    // hit wins.
                    bool isFunctionalityLicenseLevelFull = HarnessHelper.IsFunctionalityLicenseLevelFull();
                    if (schHitTest.Value.TopNoteHitOnCollapseButton() != null && isFunctionalityLicenseLevelFull) //if double click on collapse/expand button then change the state of the object
                    {
                        ChangeNoteCollapsedState(schHitTest.Value.TopNoteHitOnCollapseButton());
                        return;
                    }
                    if (schHitTest.Value.TopRectangleHitOnCollapseButton() != null && isFunctionalityLicenseLevelFull) //if double click on collapse/expand button then change the state of the object
                    {
                        ChangeRectangleCollapsedState(schHitTest.Value.TopRectangleHitOnCollapseButton());
                        return;
                    }
                    if (schHitTest.Value.TopPolygonHitOnCollapseButton() != null && isFunctionalityLicenseLevelFull) //if double click on collapse/expand button then change the state of the object
                    {
                        ChangePolygonCollapsedState(schHitTest.Value.TopPolygonHitOnCollapseButton());
                        return;
                    }
                    if (schHitTest.Value.TopRTFLinkHitOnCollapseButton() != null && isFunctionalityLicenseLevelFull) //if double click on collapse/expand button then change the state of the object
                    {
                        ChangeRTFLinkCollapsedState(schHitTest.Value.TopRTFLinkHitOnCollapseButton());
                        return;
                    }

                    // Locked objects are removed only when the preference protects them.
                    // Non-selectable objects are always removed before the hit count is read.
                    if (SchDataPreferences.Instance.GetProtectGraphicallyLockedObjects())
                    {
                        schHitTest.Value.RemoveLockedObjects();
                    }

                    schHitTest.Value.RemoveNonSelectableObjects();

                    // A click on empty space clears the selection (subject to the preference) and
                    // the active comment thread.
                    if (schHitTest.Value.HitObjectsCount() == 0)
                    {
                        ClearAllSelectedObjectsIfPossible();
                        ClearActiveCommentThread();
                        return;
                    }
                    if (schHitTest.Value.HitObjectsCount() == 1)
                    {
                        ChangeSelectionOrEditTextInPlace(schHitTest.Value.GetTopObject(), graphicalInterface);
                    }
                    else
                    {
                        // With several objects under the cursor, the hit test's object below the
                        // bottom-most selected one becomes the sole selection, and a comment among
                        // them becomes the active thread. When no such object is returned, nothing
                        // changes.
                        IGraphicalObject hitObject = schHitTest.Value.GetObjectBelowBottomMostSelected();
                        if (hitObject != null)
                        {
                            SchDocument.GetState_SelectedObjects().BeginUpdate();
                            try
                            {
                                ClearAllSelectedObjectsIfPossible();
                                hitObject.SetState_Selection(true);
                                if (hitObject is SCHInterfaces.ICommentThread commentThread)
                                {
                                    SetActiveCommentThread(commentThread.GetThreadId(), true);
                                }
                            }
                            finally
                            {
                                SchDocument.GetState_SelectedObjects().EndUpdate();
                            }
                        }
                    }
                }
            }
            finally
            {
                GetServerModule().GetProcessControl().PostProcess(view, parameters);
            }
        }

        /// <summary>
        /// Toggles a note's collapsed state. Drawing is disabled while the current area is
        /// invalidated, then re-enabled before the flag flips and the new area is invalidated.
        /// Unlike the shape variants, no protect/allow messages are sent.
        /// </summary>
        private void ChangeNoteCollapsedState(SCHInterfaces.INote note)
        {
            if (!IsEditableInCurrentView(note))
            {
                return;
            }
            note.SetState_EnableDraw(false);
            note.GraphicallyInvalidate();
            note.SetState_EnableDraw(true);
            note.SetState_Collapsed(!note.GetState_Collapsed());
            note.GraphicallyInvalidate();
        }

        /// <summary>
        /// Treats a null SchDocument as editable; otherwise asks the document whether the object
        /// can be edited in the current view.
        /// </summary>
        private bool IsEditableInCurrentView(SCHInterfaces.IGraphicalObject objectInstance)
        {
            if (SchDocument != null)
            {
                if (!SchDocument.IsEditableInCurrentView(objectInstance))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same toggle as for notes, wrapped in protect and allow broadcasts to the robot manager
        /// for the polygon. Rectangles follow the identical sequence below.
        /// </summary>
        private void ChangePolygonCollapsedState(SCHInterfaces.ICollapsiblePolygon polygon)
        {
            if (!IsEditableInCurrentView(polygon))
            {
                return;
            }

            RobotManager.Value.SendMessage(polygon, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_ProtectAgainstModifications, Rt_Schematic.Consts.c_NoEventData);
            polygon.SetState_EnableDraw(false);
            polygon.GraphicallyInvalidate();
            polygon.SetState_EnableDraw(true);
            polygon.SetState_Collapsed(!polygon.GetState_Collapsed());
            polygon.GraphicallyInvalidate();
            RobotManager.Value.SendMessage(polygon, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_AllowModifications, Rt_Schematic.Consts.c_NoEventData);
        }

        private void ChangeRectangleCollapsedState(SCHInterfaces.ICollapsibleRectangle rectangle)
        {
            if (!IsEditableInCurrentView(rectangle))
            {
                return;
            }

            RobotManager.Value.SendMessage(rectangle, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_ProtectAgainstModifications, Rt_Schematic.Consts.c_NoEventData);
            rectangle.SetState_EnableDraw(false);
            rectangle.GraphicallyInvalidate();
            rectangle.SetState_EnableDraw(true);
            rectangle.SetState_Collapsed(!rectangle.GetState_Collapsed());
            rectangle.GraphicallyInvalidate();
            RobotManager.Value.SendMessage(rectangle, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_AllowModifications, Rt_Schematic.Consts.c_NoEventData);
        }

        /// <summary>
        /// Same toggle for RTF links. Its protect and allow broadcasts pass null as event data
        /// instead of the no-event-data constant.
        /// </summary>
        private void ChangeRTFLinkCollapsedState(SCHInterfaces.IRTFLink rtfLink)
        {
            if (!IsEditableInCurrentView(rtfLink))
            {
                return;
            }

            RobotManager.Value.SendMessage(rtfLink, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_ProtectAgainstModifications, null);
            rtfLink.SetState_EnableDraw(false);
            rtfLink.GraphicallyInvalidate();
            rtfLink.SetState_EnableDraw(true);
            rtfLink.SetState_Collapsed(!rtfLink.GetState_Collapsed());
            rtfLink.GraphicallyInvalidate();
            RobotManager.Value.SendMessage(rtfLink, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_AllowModifications, null);
        }

        /// <summary>
        /// Only Action=EditProperties (exact, case-sensitive match) does anything. Any other or
        /// missing action, and any non-graphical view, returns quietly.
        /// </summary>
        public void ChangeSingleObject(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (!(view is ISCH_GraphicalViewInterface graphicalInterface))
            {
                return;
            }
            Dictionary<string, string> paramList = ParameterUtils.ParseParametersStateString(parameters.ToString());
            string act;
            if (!paramList.TryGetValue("Action", out act))
            {
                return;
            }
            if (act == "EditProperties")
            {
                ActionEditProperties(graphicalInterface);
            }
        }

        /// <summary>
        /// Builds an unfiltered hit test over all objects at a location. The caller owns the
        /// wrapper and disposes it with using.
        /// </summary>
        private ComWrapper<SCHInterfaces.ISchHitTest> CreateAccessibleHitTest(TLocation testLocation)
        {
            return new ComWrapper<SCHInterfaces.ISchHitTest>(((ISch_Document)SchDocument).CreateHitTest(THitTestMode.htmAll, testLocation) as SCHInterfaces.ISchHitTest);
        }

        /// <summary>
        /// Shows the Properties panel for the object under the click. Non-selectable objects are
        /// removed from the hit test first, and the user is asked to choose when the hit is
        /// ambiguous.
        /// </summary>
        private void ActionEditProperties(SCHInterfaces.ISCH_GraphicalViewInterface viewInterface)
        {
            TLocation location = new TLocation() { X = viewInterface.GetState_CursorClickPositionX(), Y = viewInterface.GetState_CursorClickPositionY() };
            using (ComWrapper<SCHInterfaces.ISchHitTest> schHitTest = CreateAccessibleHitTest(location))
            {
                schHitTest.Value.RemoveNonSelectableObjects();
                IGraphicalObject hitObject = schHitTest.Value.GetObject_AskUserIfAmbiguous();
                if (hitObject == null)
                {
                    return;
                }

                TObjectId kind = hitObject.GetState_ObjectId();
                if (kind == TObjectId.cSCoSheet || kind == TObjectId.cSCoSchLib || kind == TObjectId.cSCoHarnessWiringDiagram || kind == TObjectId.cSCoHarnessLayoutDrawing)
                {
                    // Sheet, library and harness document objects open the Properties panel on its
                    // Document page without changing the selection. Comments open the comment
                    // panel instead.
                    IPPUtils.ShowPropertiesPanel(true, false, "Document");
                    return;
                }
                if (kind == TObjectId.cSCoComment)
                {
                    IPPUtils.ShowCommentPanel();
                    return;
                }

                // Any other object that is not yet selected becomes the only selection, so the
                // panel opened below edits the clicked object.
                if (hitObject != GetData() && hitObject.GetState_Selection() == false)
                {
                    SCHInterfaces.ISelectedObjects selectedObjects = SchDocument.GetState_SelectedObjects();
                    selectedObjects.BeginUpdate();
                    try
                    {
                        selectedObjects.Clear();
                        hitObject.SetState_Selection(true);
                    }
                    finally
                    {
                        selectedObjects.EndUpdate();
                    }
                }
                IPPUtils.ShowPropertiesPanel(true, false, null, "Dialog");
            }
        }
        public void ChangeSingleObjectUsingInspector(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ChooseComponentAlternatePart(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Deletes the selection through the server module's clipboard clear. This runs only when
        /// the module is both a schematic server and a clipboard and the user confirms any locked
        /// selected objects. InitProcess and ResetProcess bracket the clear, and a graphical view
        /// is redrawn afterwards.
        /// </summary>
        public void Clear(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder argParameters)
        {
            if (!(GetServerModule() is ISCHServerInterface schModule))
            {
                return;
            }
            if (!(schModule is ISchClipboard clipboard))
            {
                return;
            }
            // The helper asks the user about locked selected objects; declining cancels the whole
            // clear.
            if (!HarnessHelper.ConfirmUserSelectedLockedObj(SchDocument as ISch_Document))
            {
                return;
            }
            schModule.InitProcess();
            clipboard.DoSelectionClear(this);
            schModule.ResetProcess();
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                graphicalInterface.Redraw();
            }
        }

        public void ClearLocationMark(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void CollapseRTFLink(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void RefreshRTFLink(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ComponentRuleCheck(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ComponentVariant(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Copies the selection to the clipboard. With ClipboardMode=ClipboardRing it copies to a
        /// new clipboard-ring entry instead, which is then copied into the real clipboard. An empty
        /// selection copies nothing unless the add-template-to-clipboard preference is on.
        /// </summary>
        public void Copy(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parametersString)
        {
            if (!(GetServerModule() is ISchClipboard schClipboard))
            {
                return;
            }
            if (!(GetServerModule() is SCHInterfaces.IPreferences schPreferences))
            {
                return;
            }

            if (SchDocument.GetState_SelectedObjects().Count() == 0 && schPreferences.Get_AddTemplateToClipBoard() == false)
            {
                return;
            }
            // if doing a copy to the ring then we do not want to effect the real schclipboard
            Dictionary<string, string> parameterList = ParameterUtils.ParseParametersStateString(parametersString.ToString());
            if (parameterList.ParameterExistsAndEquals("ClipboardMode", "ClipboardRing"))
            {
                // The ring entry comes from HarnessHelper and is wrapped together with the helper.
                // It is filled first, then CopyTo(schClipboard) transfers it, and the using block
                // disposes the wrapper.
                using (ComWrapperExt<SCHInterfaces.ISchClipboardWrapper> wrClip = new ComWrapperExt<SCHInterfaces.ISchClipboardWrapper>(HarnessHelper.ClipboardRing_AddSchClipboard() as SCHInterfaces.ISchClipboardWrapper, HarnessHelper))
                {
                    wrClip.Value.DoSelectionCopy(this, view, parametersString, false, false);
                    wrClip.Value.CopyTo(schClipboard);
                }
            }
            else
            {
                schClipboard.DoSelectionCopy(this, view, parametersString, false, false);
            }
        }

        public void CopyWithoutReference(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void CopyComponentToLibrary(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void CreateComponent(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void CreateSheetFromSheetSymbol(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void CreateSheetSymbolFromSheet(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void CrossProbeChoose(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void CrossProbeNetOnSch(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void CrossProbeNotify(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Cuts only when something is selected and any locked selected objects are confirmed. A
        /// server module that is not a clipboard makes the command do nothing.
        /// </summary>
        public void Cut(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parametersString)
        {
            if (SchDocument.GetState_SelectedObjects().Count() == 0)
            {
                return;
            }
            if (DocumentUtils.ConfirmUserSelectedLockedObjects(SchDocument, false) == false)
            {
                return;
            }
            if (GetServerModule() is ISchClipboard serverModule)
            {
                serverModule.DoSelectionCut(this, view, parametersString, true);
            }
        }

        public void DeleteComponentFromLibrary(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Parameters named Comment or Description (any case) cannot be deleted through
        /// DeleteObjects; every other object passes this check.
        /// </summary>
        private bool CheckParamForDelete(SCHInterfaces.IGraphicalObject graphicalObject)
        {
            if (graphicalObject is SCHInterfaces.ISchParameter param)
            {
                return !String.Equals(param.GetState_Name(), "Comment", StringComparison.OrdinalIgnoreCase)
                    && !String.Equals(param.GetState_Name(), "Description", StringComparison.OrdinalIgnoreCase);
            }
            return true;
        }

        /// <summary>
        /// If the selection holds anything clearable, the command behaves like Clear. Otherwise it
        /// loops, asking the user to pick objects, and deletes each pick that can be deleted and is
        /// confirmed, until a pick is cancelled.
        /// </summary>
        public void DeleteObjects(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (!(view is ISCH_GraphicalViewInterface graphicalInterface))
            {
                return;
            }

            if (HasSelectedObjectsForClear())
            {
                Clear(view, parameters);
                return;
            }

            // Kinds that picking never deletes: the sheet, library, template, both collapsible
            // rectangle kinds and the two harness document objects.
            HashSet<TObjectId> ignoreSet = new HashSet<TObjectId>()
            {
                TObjectId.cSCoSheet,
                TObjectId.cSCoSchLib,
                TObjectId.cSCoTemplate,
                TObjectId.cSCoCollapsibleRectangle,
                TObjectId.cSCoCollapsibleRectRound,
                TObjectId.cSCoHarnessWiringDiagram,
                TObjectId.cSCoHarnessLayoutDrawing
            };

            TLocation location = new TLocation();
            while (HarnessHelper.ChooseLocation(graphicalInterface, Resources.ChooseObjectToDelete, ref location))
            {
                using (ComWrapper<SCHInterfaces.ISchHitTest> schHitTest = CreateAccessibleHitTest(location))
                {
                    IGraphicalObject hitObject = schHitTest.Value.GetObject_AskUserIfAmbiguous();
                    if (hitObject != null && !ignoreSet.Contains(hitObject.GetState_ObjectId()) && CheckParamForDelete(hitObject))
                    {
                        // A refused delete or a declined lock confirmation moves on to the next
                        // pick instead of ending the command.
                        if (!hitObject.CanDelete())
                        {
                            continue;
                        }
                        if (!HarnessHelper.ConfirmUserLockedPrimitive(hitObject as Rt_Schematic.ISch_GraphicalObject))
                        {
                            continue;
                        }
                        // Drawing is disabled and the area invalidated before removal, so the old
                        // image is erased. The container is then told by broadcast which object
                        // left it, and the graphical parent is repainted and resized before the
                        // undo step is flushed.
                        hitObject.SetState_EnableDraw(false);
                        hitObject.GraphicallyInvalidate();
                        SCHInterfaces.IBasicContainer container = hitObject.GetState_Container();
                        container.RemoveContainedObject(hitObject);
                        RobotManager.Value.SendMessage(container, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_ObjectRemovedFromContainer, hitObject);
                        IGraphicalObject graphicalContainer = hitObject.GetState_GraphicalContainer();
                        if (graphicalContainer != null)
                        {
                            graphicalContainer.GraphicallyInvalidate();
                            graphicalContainer.SetState_xSizeySize();
                        }
                        HarnessHelper.FlushUndoIfNotGroupUndo();
                    }
                }
            }
        }

        /// <summary>
        /// Creates the object selector used by Select, DeSelect and the two toggle commands, from
        /// the underlying server document and the view.
        /// </summary>
        private ComWrapper<SCHInterfaces.IObjectSelector> CreateObjectSelector(RT_ClientServerInterface.IServerDocumentView view)
        {
            return new ComWrapper<SCHInterfaces.IObjectSelector>(HarnessHelper.CreateObjectSelector(SchDocument.ServerDocument(), view) as SCHInterfaces.IObjectSelector);
        }

        /// <summary>
        /// Dispatches Action to the selector without regard to case. A missing or unknown action
        /// deselects everything. AllInUnion also passes whether the command came from a context
        /// menu.
        /// </summary>
        public void DeSelect(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            using (ComWrapper<SCHInterfaces.IObjectSelector> schObjectSelector = CreateObjectSelector(view))
            {
                string docky = parameters.ToString();
                Dictionary<string, string> paramList = ParameterUtils.ParseParametersStateString(docky);
                if (paramList.TryGetValue("Action", out string act))
                {
                    if (string.Equals(act, "All", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectSelector.Value.DeSelectAll(true);
                        return;
                    }
                    if (string.Equals(act, "Lasso", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectSelector.Value.DeSelectLasso();
                        return;
                    }
                    if (string.Equals(act, "InsideArea", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectSelector.Value.DeSelectInside();
                        return;
                    }
                    if (string.Equals(act, "OutsideArea", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectSelector.Value.DeSelectOutside();
                        return;
                    }
                    if (string.Equals(act, "TouchingArea", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectSelector.Value.DeSelectTouching();
                        return;
                    }
                    if (string.Equals(act, "TouchingLine", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectSelector.Value.DeSelectTouchingLine();
                        return;
                    }
                    if (string.Equals(act, "AllOpenDocuments", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectSelector.Value.DeSelectAllDocuments();
                        return;
                    }
                    if (string.Equals(act, "AllInUnion", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectSelector.Value.DeSelectAllInUnion(IsContextSensitive(docky));
                        return;
                    }
                }
                schObjectSelector.Value.DeSelectAll(true);
            }
        }

        public void DocumentPreferences(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void DownHierarchy(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        private ComWrapper<SCHInterfaces.IObjectDragger> CreateObjectDragger(RT_ClientServerInterface.IServerDocumentView view)
        {
            return new ComWrapper<SCHInterfaces.IObjectDragger>(HarnessHelper.CreateObjectDragger(SchDocument.ServerDocument(), view) as SCHInterfaces.IObjectDragger);
        }

        /// <summary>
        /// Dispatches drag actions. SelectedObjects with an empty selection does nothing,
        /// SingleObject drags one item, and any other or missing action drags items interactively.
        /// </summary>
        public void Drag(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            using (ComWrapper<SCHInterfaces.IObjectDragger> schObjectDragger = CreateObjectDragger(view))
            {
                Dictionary<string, string> paramList = ParameterUtils.ParseParametersStateString(parameters.ToString());
                if (paramList.TryGetValue("Action", out string act))
                {
                    if (string.Equals(act, "MultipleObjects", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectDragger.Value.DragItems();
                        return;
                    }
                    if (string.Equals(act, "SelectedObjects", StringComparison.OrdinalIgnoreCase))
                    {
                        if (SchDocument.GetState_SelectedObjects().Count() > 0)
                        {
                            schObjectDragger.Value.SelectionDrag(true);
                        }
                    }
                    else
                    {
                        if (string.Equals(act, "SingleObject", StringComparison.OrdinalIgnoreCase))
                        {
                            schObjectDragger.Value.DragSingleItem();
                            return;
                        }
                        schObjectDragger.Value.DragItems();
                    }
                }
                else
                {
                    schObjectDragger.Value.DragItems();
                }
            }
        }

        public void ExportLibraryToDatabase(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void FilterSelect(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void FindAndReplaceText(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void FindNextText(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void FindText(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void FirstComponentLibraryEditor(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void IncrementComponentPartNumber(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void Jump(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void JumpComponent(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void LastComponentLibraryEditor(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void LibraryDocumentDescription(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ListAllSelectedPins(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void MeasureDistance(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void MirrorSelectedSheetSymbol(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ModelManager(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void MoveComponentToLibrary(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void MoveCursor(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void MoveObject(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void MoveObjectToFront(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void MoveSelectedObjects(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void MoveSelectedObjectsByIncrement(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void MoveSingleObject(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }
        /// <summary>
        /// Rotates by a quarter turn either the object under a context-menu click or the selection.
        /// When nothing is selected, the user picks one object interactively. The pivot is a lone
        /// component's location or the selection's centre, and the rotation runs as one
        /// command-manager transaction inside a batch view update.
        /// </summary>
        public void RotateSelectedObjects(RT_ClientServerInterface.IServerDocumentView view,
            System.Text.StringBuilder parametersString)
        {
            if (!(view is ISCH_GraphicalViewInterface graphicalInterface))
            {
                return;
            }
            IGraphicalObject hitObject = null;
            TLocation hitLocation = new TLocation();
            ISelectedObjects selObjects = SchDocument.GetState_SelectedObjects();
            Dictionary<string, string> paramList = ParameterUtils.ParseParametersStateString(parametersString.ToString());
            // From a context menu the selection is replaced by the object under the click, so the
            // rotation applies to that object alone. A miss leaves the selection empty and nothing
            // rotates.
            if (paramList.ParameterExistsAndEquals("ContextSensitive", true))
            {
                selObjects.Clear();
                hitLocation.X = graphicalInterface.GetState_CursorClickPositionX();
                hitLocation.Y = graphicalInterface.GetState_CursorClickPositionY();
                using (ComWrapper<SCHInterfaces.ISchHitTest> schHitTest = CreateAccessibleHitTest(hitLocation))
                {
                    hitObject = schHitTest.Value.GetObject_AskUserIfAmbiguous();
                    if (hitObject != null)
                    {
                        hitObject.SetState_Selection(true);
                    }
                }
            }
            else
            {
                // Without a selection the user picks an object. A graphically locked pick is
                // deselected again when locked objects are protected, which leaves nothing to
                // rotate.
                if (selObjects.Count() <= 0)
                {
                    if (HarnessHelper.ChooseLocation(graphicalInterface, Resources.ChooseObjectToRotate, ref hitLocation))
                    {
                        using (ComWrapper<SCHInterfaces.ISchHitTest> schHitTest = CreateAccessibleHitTest(hitLocation))
                        {
                            hitObject = schHitTest.Value.GetObject_AskUserIfAmbiguous();
                            if (hitObject != null)
                            {
                                hitObject.SetState_Selection(true);
                                if (hitObject.GetState_GraphicallyLocked() && SchDataPreferences.Instance.GetProtectGraphicallyLockedObjects())
                                {
                                    hitObject.SetState_Selection(false);
                                }
                            }
                        }
                    }
                }
            }
            // The count is read after the selection changes above, so it reflects what will
            // actually rotate. Locked selected objects must still be confirmed before anything
            // moves.
            int count = selObjects.Count();
            if (count > 0)
            {
                if (DocumentUtils.ConfirmUserSelectedLockedObjects(SchDocument, true) == false)
                {
                    return;
                }
                // A lone collapsed polygon or collapsed rectangle is not rotated.
                if (count == 1)
                {
                    IGraphicalObject selectedGraphicalObject = selObjects.At(0);
                    if (selectedGraphicalObject is ICollapsiblePolygon polygon && polygon.GetState_Collapsed())
                    {
                        return;
                    }
                    else if (selectedGraphicalObject is ICollapsibleRectangle rectangle && rectangle.GetState_Collapsed())
                    {
                        return;
                    }

                    // Example: one component rotates about its own location, while two selected
                    // objects rotate about the centre point of the whole selection.
                    if (selectedGraphicalObject is ISchComponent component)
                    {
                        hitLocation = component.GetState_Location();
                    }
                    else
                    {
                        hitLocation = selObjects.GetStateCentrePoint();
                    }
                }
                else
                {
                    hitLocation = selObjects.GetStateCentrePoint();
                }
                // Action=Clockwise selects cR270; any other value, or no Action at all, selects
                // cR90.
                TRotationBy90 rotationVal = (paramList.ParameterExistsAndEquals("Action", "Clockwise") ? TRotationBy90.cR270 : TRotationBy90.cR90);

                // The named robot receives ChangingDocument before the transaction and
                // ChangedDocument in the finally block, together with the batch-update bracket.
                // Both brackets therefore close even if the transaction throws.
                SchDocument.GetState_ViewNotifier().Notify_BatchUpdateBegin();
                IntPtr ID = RobotManager.Value.GetStateRobotByName("UpdateSelectionCentrePointRobot");
                RobotManager.Value.SendMessage(Rt_Schematic.Consts.c_FromSystem, ID, GUIMessageID.cgsm_ChangingDocument, Rt_Schematic.Consts.c_NoEventData);
                try
                {
                    // The transaction is opened, given the selection, rotated about hitLocation,
                    // applied to the data and stored, in that order.
                    commandManager.BeginTransaction(TSchCommandType.cRotateSelection);
                    commandManager.SetSelectedObjects(selObjects);
                    commandManager.Rotate(hitLocation, rotationVal);
                    commandManager.UpdateSchData();
                    commandManager.StoreChanges();
                    // Every rotated object is reported to the assistant manager in one edit
                    // notification. Selected parameters owned by a library are also resynchronized
                    // with that library.
                    EditObjectListAssistantNotification editListNotifier = new EditObjectListAssistantNotification(EditedObjectType.cEOTSelectedObjects);
                    for (int i = 0; i < selObjects.Count(); i++)
                    {
                        SCHInterfaces.IGraphicalObject graphicalObject = selObjects.At(i);
                        editListNotifier.AddObject(graphicalObject);
                        if (graphicalObject.GetState_Container() is ISchLib schLib)
                        {
                            if (graphicalObject is SCHInterfaces.ISchParameter parameter)
                            {
                                schLib.SynchronizeLibraryParameters(parameter);
                            }
                        }
                    }
                    SCHInterfaces.IAssistantManager assistantManager = IoCProvider.Resolve<SCHInterfaces.IAssistantManager>();
                    assistantManager.Notify(editListNotifier);
                }
                finally
                {
                    RobotManager.Value.SendMessage(Rt_Schematic.Consts.c_FromSystem, ID, GUIMessageID.cgsm_ChangedDocument, Rt_Schematic.Consts.c_NoEventData);
                    SchDocument.GetState_ViewNotifier().Notify_BatchUpdateEnd();
                }
            }
        }

        public void NextComponentLibraryEditor(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void NextComponentPart(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void OpenURL(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Pastes from the server clipboard. Action=PasteSpecial and Action=RubberStamp take their
        /// own paths. Otherwise a normal paste runs, with ClipboardMode=Persistent passed as one
        /// flag and the reset-designators-on-paste preference as another.
        /// </summary>
        public void Paste(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parametersString)
        {
            if (!(view is ISCH_GraphicalViewInterface graphicalInterface))
            {
                return;
            }
            if (!(GetServerModule() is ISchClipboard serverModule))
            {
                return;
            }
            if (!(GetServerModule() is SCHInterfaces.IPreferences schPrefs))
            {
                return;
            }
            Dictionary<string, string> paramList = ParameterUtils.ParseParametersStateString(parametersString.ToString());
            if (paramList.ParameterExistsAndEquals("Action", "PasteSpecial"))
            {
                HarnessHelper.PasteSpecial_RunPasteSpecial(serverModule, SchDocument, graphicalInterface);
                return;
            }
            if (paramList.ParameterExistsAndEquals("Action", "RubberStamp"))
            {
                serverModule.DoRubberStamp(this, graphicalInterface, parametersString);
                return;
            }

            bool paste = paramList.ParameterExistsAndEquals("ClipboardMode", "Persistent");
            bool schClipboardResetDesignatorsOnPaste = schPrefs.Get_ResetPartsDesignatorsOnPaste();
            serverModule.DoSelectionPaste(this, view, true, false, true, false, paste, true, false, schClipboardResetDesignatorsOnPaste, false, false, null, null, false);
        }

        public void PasteWithShift(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Each Place command for a drawn primitive passes the parameters to the view's object
        /// editor with the matching object kind in move placement mode. Non-graphical views are
        /// ignored.
        /// </summary>
        public void PlaceAnnotation(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                IGraphicalObject outObject = null;
                graphicalInterface.ObjectEditor().PlaceObject(TObjectId.cSCoAnnotation, parameters, TPlacementMode.cPMMove, SchDocument, graphicalInterface, ref outObject);
            }
        }
        public void PlaceArc(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                IGraphicalObject outObject = null;
                graphicalInterface.ObjectEditor().PlaceObject(TObjectId.cSCoArc, parameters, TPlacementMode.cPMMove, SchDocument, graphicalInterface, ref outObject);
            }
        }

        public void PlaceArray(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }
        public void PlaceBezier(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                IGraphicalObject outObject = null;
                graphicalInterface.ObjectEditor().PlaceObject(TObjectId.cSCoBezier, parameters, TPlacementMode.cPMMove, SchDocument, graphicalInterface, ref outObject);
            }
        }
        public void PlaceBlanket(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceBus(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceBusEntry(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceCompileMask(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceComponentFromLibraryEditor(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceCrossSheetConnector(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceDifferentialPair(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceEllipse(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                IGraphicalObject outObject = null;
                graphicalInterface.ObjectEditor().PlaceObject(TObjectId.cSCoEllipse, parameters, TPlacementMode.cPMMove, SchDocument, graphicalInterface, ref outObject);
            }
        }
        public void PlaceEllipticalArc(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                IGraphicalObject outObject = null;
                graphicalInterface.ObjectEditor().PlaceObject(TObjectId.cSCoEllipticalArc, parameters, TPlacementMode.cPMMove, SchDocument, graphicalInterface, ref outObject);
            }
        }

        public void PlaceGraphicImage(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                IGraphicalObject outObject = null;
                graphicalInterface.ObjectEditor().PlaceObject(TObjectId.cSCoImage, parameters, TPlacementMode.cPMMove, SchDocument, graphicalInterface, ref outObject);
            }
        }

        public void PlaceHarnessConnector(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceHarnessEntry(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceHyperlink(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceIEEESymbol(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceIntelligentWire(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceJunction(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceLine(RT_ClientServerInterface.IServerDocumentView view,
            System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                IGraphicalObject outObject = null;
                graphicalInterface.ObjectEditor().PlaceObject(TObjectId.cSCoLine, parameters, TPlacementMode.cPMMove, SchDocument, graphicalInterface, ref outObject);
            }
        }

        public void PlaceNetLabel(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                IGraphicalObject outObject = null;
                graphicalInterface.ObjectEditor().PlaceObject(TObjectId.cSCoLabel, parameters, TPlacementMode.cPMMove, SchDocument, graphicalInterface, ref outObject);
            }
        }

        public void PlaceNoERC(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceNote(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                IGraphicalObject outObject = null;
                graphicalInterface.ObjectEditor().PlaceObject(TObjectId.cSCoNote, parameters, TPlacementMode.cPMMove, SchDocument, graphicalInterface, ref outObject);
            }
        }

        public void PlaceParameterSet(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Only a browser placement (UseBrowser=True with an ID) is handled: it aborts the running
        /// process and asks the client to show that panel. Every other call, including UseBrowser
        /// without an ID, ends in the exception below.
        /// </summary>
        public void PlacePart(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parametersString)
        {
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                Dictionary<string, string> paramList = ParameterUtils.ParseParametersStateString(parametersString.ToString());
                

                //placement from integrated library browser panel
                if (paramList.ParameterExistsAndEquals("UseBrowser", true))
                {
                    graphicalInterface.CmdRunner().AbortRunningProcess();
                    if (paramList.TryGetValue("ID", out string id))
                    {
                        // The panel request uses the client's pipe-separated Key=Value format,
                        // with the given ID appended last.
                        string sParam = "Action=Show | SetFocus=True | ObjectKind=Panel | ID=" + id;
                        DXP.Utils.MessageRouterSendCommandToModule("Client:CustomizeResources", sParam, view);
                        return;
                    }
                }
            }

            throw new System.NotImplementedException("PlacePart is obsolete in this calling context. Use command PlaceIntegratedComponent to place part");
        }

        public void PlacePartFromLibraryEditor(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlacePartFromSchEditorPanel(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlacePieChart(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlacePin(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlacePolygon(RT_ClientServerInterface.IServerDocumentView view,
            System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                IGraphicalObject outObject = null;
                graphicalInterface.ObjectEditor().PlaceObject(TObjectId.cSCoPolygon, parameters, TPlacementMode.cPMMove, SchDocument, graphicalInterface, ref outObject);
            }
        }

        public void PlacePort(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlacePowerPort(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Splices are placed as the harness junction object kind.
        /// </summary>
        public void PlaceSplice(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                IGraphicalObject outObject = null;
                graphicalInterface.ObjectEditor().PlaceObject(TObjectId.cSCoHarnessJunction, parameters, TPlacementMode.cPMMove, SchDocument, graphicalInterface, ref outObject);
            }
        }

        public void PlacePredefinedHarnessConnector(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceProbe(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceRectangle(RT_ClientServerInterface.IServerDocumentView view,
            System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                IGraphicalObject outObject = null;
                graphicalInterface.ObjectEditor().PlaceObject(TObjectId.cSCoRectangle, parameters, TPlacementMode.cPMMove, SchDocument, graphicalInterface, ref outObject);
            }
        }

        public void PlaceRichTextDocument(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceRoundRectangle(RT_ClientServerInterface.IServerDocumentView view,
            System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                IGraphicalObject outObject = null;
                graphicalInterface.ObjectEditor().PlaceObject(TObjectId.cSCoRoundRectangle, parameters, TPlacementMode.cPMMove, SchDocument, graphicalInterface, ref outObject);
            }
        }

        public void PlaceRTFLink(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceSheetEntry(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceSheetSymbol(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceSignalHarness(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceTextFrame(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                IGraphicalObject outObject = null;
                graphicalInterface.ObjectEditor().PlaceObject(TObjectId.cSCoTextFrame, parameters, TPlacementMode.cPMMove, SchDocument, graphicalInterface, ref outObject);
            }
        }

        public void PlaceWire(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Does nothing in this class. It is virtual, so a derived document can override it
        /// together with GetState_PlaceHarnessWire, which reports the command hidden by default.
        /// </summary>
        public virtual void PlaceHarnessWire(IServerDocumentView view, StringBuilder parameters)
        {
        }
        #endregion

        public void PreviousComponentLibraryEditor(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PreviousComponentPart(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }
        public void PrintDocument(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Redoes only at process depth 1 or less and only when the module is a schematic server.
        /// InitProcess/ResetProcess and the view update bracket surround DoRedo. GetState_Redo
        /// enables the command only below depth 1.
        /// </summary>
        public void Redo(RT_ClientServerInterface.IServerDocumentView view, StringBuilder parameters)
        {
            if (GetServerModule().GetProcessControl().GetProcessDepth() > 1)
            {
                return;
            }
            if (GetServerModule() is ISCHServerInterface serverModule == false)
            {
                return;
            }
            serverModule.InitProcess();
            SchDocument.GetState_ViewNotifier().Notify_BeginUpdate();
            GetUndoRedo().DoRedo();
            SchDocument.GetState_ViewNotifier().Notify_EndUpdate();
            serverModule.ResetProcess();
        }
        public void RefactorSheetSymbol(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void RefactorSubcircuit(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void RemoveComponentPart(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void RemoveDuplicateComponentNames(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void RemoveTemplate(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void RenameObjectText(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void RenameSheetSymbolFileName(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ReportComponent(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ReportComponentLibrary(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ResetUniqueIds(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ReverseSelectedSheetEntryOrder(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ScanComponent(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        #region Selection
        /// <summary>
        /// Dispatches Action to the selector without regard to case. A missing or unknown action
        /// runs an inside-area selection. AllInUnion passes the context-sensitive flag.
        /// </summary>
        public void Select(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            using (ComWrapper<SCHInterfaces.IObjectSelector> schObjectSelector = CreateObjectSelector(view))
            {
                string docky = parameters.ToString();
                Dictionary<string, string> paramList = ParameterUtils.ParseParametersStateString(docky);
                if (paramList.TryGetValue("Action", out string act))
                {
                    if (string.Equals(act, "All", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectSelector.Value.SelectAll();
                        return;
                    }
                    if (string.Equals(act, "Connection", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectSelector.Value.SelectConnection();
                        return;
                    }
                    if (string.Equals(act, "Lasso", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectSelector.Value.SelectLasso();
                        return;
                    }
                    if (string.Equals(act, "InsideArea", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectSelector.Value.SelectInside();
                        return;
                    }
                    if (string.Equals(act, "OutsideArea", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectSelector.Value.SelectOutside();
                        return;
                    }
                    if (string.Equals(act, "TouchingArea", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectSelector.Value.SelectTouching();
                        return;
                    }
                    if (string.Equals(act, "TouchingLine", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectSelector.Value.SelectTouchingLine();
                        return;
                    }
                    if (string.Equals(act, "AllInUnion", StringComparison.OrdinalIgnoreCase))
                    {
                        schObjectSelector.Value.SelectAllInUnion(IsContextSensitive(docky));
                        return;
                    }
                }
                schObjectSelector.Value.SelectInside();
            }
        }

        public void SelectionMemory(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }
        #endregion

        /// <summary>
        /// Counterpart of BringObjectToFront that moves the picked object to the beginning of its
        /// container's list, with the same protect/allow bracket, resize, undo flush and container
        /// invalidation.
        /// </summary>
        public void SendObjectToBack(RT_ClientServerInterface.IServerDocumentView view, StringBuilder argParameters)
        {
            if (!(view is ISCH_GraphicalViewInterface graphicalInterface))
            {
                return;
            }
            TLocation location = new TLocation();
            while (HarnessHelper.ChooseLocation(graphicalInterface, Resources.ChooseObjectToSendToBack, ref location))
            {
                using (ComWrapper<SCHInterfaces.ISchHitTest> schHitTest = CreateAccessibleHitTest(location))
                {
                    IGraphicalObject hitObject = schHitTest.Value.GetObject_AskUserIfAmbiguous();
                    if (hitObject == null || IsHarnessDocument(hitObject.GetState_ObjectId()))
                    {
                        break;
                    }
                    RobotManager.Value.SendMessage(hitObject, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_ProtectAgainstModifications, Rt_Schematic.Consts.c_NoEventData);
                    try
                    {
                        if (hitObject.GetState_Container() != null)
                        {
                            hitObject.GetState_Container().MoveObjectToBeginning(hitObject);
                        }
                        else
                        {
                            SchDocument.MoveObjectToBeginning(hitObject);
                        }
                    }
                    finally
                    {
                        RobotManager.Value.SendMessage(hitObject, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_AllowModifications, Rt_Schematic.Consts.c_NoEventData);
                    }

                    hitObject.SetState_xSizeySize();
                    hitObject.GraphicallyInvalidate();
                    HarnessHelper.FlushUndoIfNotGroupUndo();
                    InvalidateContainer(hitObject);
                }
            }
         }

        /// <summary>
        /// Two-pick variant that moves the first object relative to the second with
        /// MoveObjectBeforeReference. As in the front variant, an empty pick or the same object
        /// twice ends the command.
        /// </summary>
        public void SendObjectToBackOf(RT_ClientServerInterface.IServerDocumentView view, StringBuilder argParameters)
        {
            if (!(view is ISCH_GraphicalViewInterface graphicalInterface))
            {
                return;
            }
            TLocation location = new TLocation();
            while (HarnessHelper.ChooseLocation(graphicalInterface, Resources.ChooseObjectToBringToFront, ref location))
            {
                using (ComWrapper<SCHInterfaces.ISchHitTest> firstSchHitTest = CreateAccessibleHitTest(location))
                {
                    IGraphicalObject firstHitObject = firstSchHitTest.Value.GetObject_AskUserIfAmbiguous();
                    if (firstHitObject == null)
                    {
                        break;
                    }
                    if (HarnessHelper.ChooseLocation(graphicalInterface, Resources.ChooseObjectToBringToFrontOf, ref location))
                    {
                        using (ComWrapper<SCHInterfaces.ISchHitTest> secondSchHitTest = CreateAccessibleHitTest(location))
                        {
                            IGraphicalObject secondHitObject = secondSchHitTest.Value.GetObject_AskUserIfAmbiguous();
                            if (secondHitObject == null || firstHitObject == secondHitObject)
                            {
                                break;
                            }
                            RobotManager.Value.SendMessage(firstHitObject, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_ProtectAgainstModifications, Rt_Schematic.Consts.c_NoEventData);
                            try
                            {
                                if (firstHitObject.GetState_Container() != null)
                                {
                                    firstHitObject.GetState_Container().MoveObjectBeforeReference(firstHitObject, secondHitObject);
                                }
                                else
                                {
                                    SchDocument.MoveObjectBeforeReference(firstHitObject, secondHitObject);
                                }
                            }
                            finally
                            {
                                RobotManager.Value.SendMessage(firstHitObject, Rt_Schematic.Consts.c_BroadCast, GUIMessageID.cgsm_AllowModifications, Rt_Schematic.Consts.c_NoEventData);
                            }
                            InvalidateContainer(firstHitObject);
                            HarnessHelper.FlushUndoIfNotGroupUndo();
                        }
                    }
                }
            }
        }

        public void SetChannel(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void SetLocationMark(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void SetupArrayPlacement(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void SetupPreferences(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void SetupPrinter(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void SwapSelectedSheetEntrySide(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void SynchronizeHierarchy(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ToggleComponentDisplayMode(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ToggleComponentFittedInPhysicalSheet(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ToggleElectricalGrid(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ToggleHiddenPins(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ToggleIOTypeInSelectedSheetSymbol(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ToggleSelectedSheetEntryIO(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Toggles selection interactively through the selector. ToggleSingleObjectSelection does
        /// the same for a single item.
        /// </summary>
        public void ToggleSelection(RT_ClientServerInterface.IServerDocumentView view,
            System.Text.StringBuilder argParameters)
        {
            using (ComWrapper<SCHInterfaces.IObjectSelector> schObjectSelector = CreateObjectSelector(view))
            {
                schObjectSelector.Value.ToggleItems();
            }
        }

        public void ToggleSingleObjectSelection(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder argParameters)
        {
            using (ComWrapper<SCHInterfaces.IObjectSelector> schObjectSelector  = CreateObjectSelector(view))
            {
                schObjectSelector.Value.ToggleSingleItem();
            }
        }

        public void ToggleSnapGrid(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ToggleVisibleGrid(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }
        /// <summary>
        /// Same process-depth and module checks as Redo, then DoUndo inside the same brackets.
        /// </summary>
        public void Undo(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            if (GetServerModule().GetProcessControl().GetProcessDepth() > 1)
            {
                return;
            }
            if (GetServerModule() is ISCHServerInterface serverModule == false)
            {
                return;
            }
            serverModule.InitProcess();
            SchDocument.GetState_ViewNotifier().Notify_BeginUpdate();
            GetUndoRedo().DoUndo();
            SchDocument.GetState_ViewNotifier().Notify_EndUpdate();
            serverModule.ResetProcess();
        }
        public void UpdateComponentsFromLibraryEditor(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void UpdateCurrentTemplate(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void SetTemplateFromVault(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void UpdatePartDatabaseLinks(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void UpdatePartFromLibraryEditor(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void UpdatePartsFromLibraryList(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void CrossReference(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        #region Zoom

        /// <summary>
        /// When FocusDoc names another document (compared with this path without regard to case),
        /// that document is found or opened, shown, and asked to zoom with the same parameters.
        /// Otherwise the zoom runs on this document.
        /// </summary>
        public void Zoom(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            //do not proceed on Windows Preview
            if (GlobalVars.Client == null)
            {
                return;
            }

            Dictionary<string, string> paramList = ParameterUtils.ParseParametersStateString(parameters.ToString());
            if (paramList.TryGetValue("FocusDoc", out string focusDocument) && !String.Equals(focusDocument, GetDocumentName(), StringComparison.OrdinalIgnoreCase))
            {
                RT_ClientServerInterface.IServerDocument doc = GlobalVars.Client.GetDocumentByPath(focusDocument);
                if (doc == null)
                {
                    string DMDocKind = GlobalVars.Client.GetDocumentKindFromDocumentPath(focusDocument);
                    // A document that is not yet open is opened with the kind the client derives
                    // from its path. If that fails, the command returns without zooming.
                    doc = GlobalVars.Client.OpenDocument(DMDocKind, focusDocument);
                }
                if (doc != null)
                {
                    GlobalVars.Client.ShowDocument(doc);
                    if (GlobalVars.Client.GetCurrentView() != null)
                    {
                        if (doc is ISCHDocumentCommands schEditor)
                        {
                            // The target receives the unchanged parameters, FocusDoc included, and
                            // zooms in the client's current view.
                            schEditor.Zoom(GlobalVars.Client.GetCurrentView(), parameters);
                        }
                    }
                }
                return;
            }
            else
            {
                PerformZoom(view, parameters);
            }
        }

        /// <summary>
        /// Saves the current view for Zoom Last unless the action is Last or Redraw. It then
        /// dispatches on Object: Point and Window without regard to case, Filter the same way, and
        /// Selected as an exact match. Any other or missing Object goes to ZoomOther.
        /// </summary>
        private void PerformZoom(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            Dictionary<string, string> paramList = ParameterUtils.ParseParametersStateString(parameters.ToString());
            if (IsZoomActionChangeView(paramList))
            {
                DoSaveLastViewRect(view);
            }

            if (paramList.TryGetValue("Object", out string obj))
            {
                if (string.Equals(obj, "Point", StringComparison.OrdinalIgnoreCase))
                {
                    ZoomPoint(view, paramList);
                    return;
                }
                if (string.Equals(obj, "Window", StringComparison.OrdinalIgnoreCase))
                {
                    ZoomWindow(view, paramList);
                    return;
                }
                if (string.Equals(obj, "Filter", StringComparison.OrdinalIgnoreCase))
                {
                    Zoom_Filter();
                    return;
                }
                if (string.Equals(obj, "Selected"))
                {
                    Zoom_Selected();
                    return;
                }
                ZoomOther(view, paramList);

            }
            else
            {
                ZoomOther(view, paramList);
            }
        }

        private void ZoomOther(RT_ClientServerInterface.IServerDocumentView view, Dictionary<string, string> parameterList)
        {
            if (!(view is ISCH_GraphicalViewInterface graphicalInterface))
            {
                return;
            }

            // ZoomLevel is divided by 100000, so ZoomLevel=150000 gives 1.5. When it is missing or
            // not a number, the view's current factor is used, so the final fallback below leaves
            // the zoom unchanged.
            double zoomLevel = -1;
            string zoomAction = string.Empty;
            {
                int x1 = int.MaxValue;
                int y1 = int.MaxValue;
                int x2 = int.MaxValue;
                int y2 = int.MaxValue;
                if (parameterList.TryGetValue("ZoomLevel", out string zoomLevelStr) && Double.TryParse(zoomLevelStr, out zoomLevel))
                {
                    zoomLevel /= 100000d;
                }
                else
                {
                    zoomLevel = graphicalInterface.GetState_ZoomFactor();
                }
                // ExtractZoomParams also fills the four corner coordinates, each from
                // Location1/Location2 or from the cursor.
                zoomAction = ExtractZoomParams(parameterList, graphicalInterface, out x1, out y1, out x2, out y2);
                if (string.Equals(zoomAction, "ZoomIn", StringComparison.OrdinalIgnoreCase))
                {
                    graphicalInterface.ZoomIn();
                    return;
                }
                if (string.Equals(zoomAction, "ZoomOut", StringComparison.OrdinalIgnoreCase))
                {
                    graphicalInterface.ZoomOut();
                    return;
                }
                if (string.Equals(zoomAction, "ZoomArea", StringComparison.OrdinalIgnoreCase))
                {
                    // The rectangle comes from the four coordinates unless any of them equals
                    // int.MaxValue; in that case the user picks two corners.
                    if (x1 != Int32.MaxValue && y1 != Int32.MaxValue && x2 != Int32.MaxValue && y2 != Int32.MaxValue)
                    {
                        TCoordRect rect = new TCoordRect() { x1 = x1, y1 = y1, x2 = x2, y2 = y2 };
                        SchDocument.GetState_ViewNotifier().Notify_ZoomOnRectangle(rect);
                        return;
                    }
                    else
                    {
                        TCoordRect rect = new TCoordRect() { Bottom = 0, Left = 0, Right = 0, Top = 0 };
                        // Starting from an all-zero rectangle, the helper fills it from two
                        // interactive corner picks, and the zoom happens only when it returns
                        // true.
                        if (HarnessHelper.Document_ChooseRectangleInteractively(ref rect, Resources.ChooseFirstCorner, Resources.ChooseSecondCorner, false))
                        {
                            SchDocument.GetState_ViewNotifier().Notify_ZoomOnRectangle(rect);
                            return;
                        }
                    }
                    return;
                }
            }

            // The remaining actions map to document, all, pan, redraw and last-view zooms. An
            // unknown or missing action only applies zoomLevel.
            if (string.Equals(zoomAction, "Document", StringComparison.OrdinalIgnoreCase))
            {
                SchDocument.Zoom_Document();
                return;
            }
            if (string.Equals(zoomAction, "All", StringComparison.OrdinalIgnoreCase))
            {
                SchDocument.Zoom_All();
                return;
            }
            if (string.Equals(zoomAction, "Pan", StringComparison.OrdinalIgnoreCase))
            {
                graphicalInterface.ZoomPan();
                return;
            }
            if (string.Equals(zoomAction, "Redraw", StringComparison.OrdinalIgnoreCase))
            {
                SchDocument.GetState_ViewNotifier().Notify_ZoomRedraw();
                return;
            }
            if (string.Equals(zoomAction, "Last", StringComparison.OrdinalIgnoreCase))
            {
                Zoom_Last(view);
                return;
            }
            graphicalInterface.SetState_ZoomFactor(zoomLevel);
        }

        /// <summary>
        /// Returns Action, or null when it is absent. Each coordinate is taken from its parameter
        /// when present and parsable, and from the cursor position otherwise, so a ZoomArea call
        /// with only Location1 uses the cursor as its second corner.
        /// </summary>
        private string ExtractZoomParams(Dictionary<string, string> parameterList, ISCH_GraphicalViewInterface graphicalInterface, out int x1, out int y1, out int x2, out int y2)
        {
            parameterList.TryGetValue("Action", out string zoomAction);

            if (!parameterList.ParameterExistsAndParseValue("Location1.x", ParameterUtils.ParseInt, out x1))
            {
                x1 = graphicalInterface.GetState_CursorX();
            }

            if (!parameterList.ParameterExistsAndParseValue("Location1.y", ParameterUtils.ParseInt, out y1))
            {
                y1 = graphicalInterface.GetState_CursorY();
            }

            if (!parameterList.ParameterExistsAndParseValue("Location2.x", ParameterUtils.ParseInt, out x2))
            {
                x2 = graphicalInterface.GetState_CursorX();
            }

            if (!parameterList.ParameterExistsAndParseValue("Location2.y", ParameterUtils.ParseInt, out y2))
            {
                y2 = graphicalInterface.GetState_CursorY();
            }

            return zoomAction;
        }

        /// <summary>
        /// Swaps views: the saved rectangle is read, the current view is saved, and then the old
        /// view is zoomed to. Two Last commands in a row therefore return to where they started.
        /// </summary>
        private void Zoom_Last(RT_ClientServerInterface.IServerDocumentView view)
        {
            TCoordRect tempLastRect = lastViewRect;
            DoSaveLastViewRect(view);
            SchDocument.GetState_ViewNotifier().Notify_ZoomOnRectangle(tempLastRect);
        }

        private void Zoom_Selected()
        {
            SchDocument.Zoom_Selected();
        }

        private void Zoom_Filter()
        {
            SchDocument.Zoom_Filter();
        }

        /// <summary>
        /// Zooms to the rectangle given by Location.X/Y and Corner.X/Y. -1 marks a missing value,
        /// so any absent coordinate, or a real -1, switches to an interactive two-corner pick.
        /// </summary>
        private void ZoomWindow(RT_ClientServerInterface.IServerDocumentView view, Dictionary<string, string> parameterList)
        {
            TLocation location1 = new TLocation() { X = -1, Y = -1 };
            TLocation location2 = new TLocation() { X = -1, Y = -1 };

            parameterList.ParameterExistsAndParseValue("Location.X", ref location1.X, ParameterUtils.ParseInt);
            parameterList.ParameterExistsAndParseValue("Location.Y", ref location1.Y, ParameterUtils.ParseInt);
            parameterList.ParameterExistsAndParseValue("Corner.X", ref location2.X, ParameterUtils.ParseInt);
            parameterList.ParameterExistsAndParseValue("Corner.Y", ref location2.Y, ParameterUtils.ParseInt);

            if (location1.X != -1 && location1.Y != -1 && location2.X != -1 && location2.Y != -1)
            {
                GeometryUtils.ConvertToPositiveSlope(ref location1, ref location2);

                TCoordRect rect = new TCoordRect() { Location1 = location1, Location2 = location2 };
                // HighlightUtils adjusts the rectangle for navigation zoom precision before the
                // view is told to zoom on it.
                HighlightUtils.CorrectWithNavigationZoomPrecision(SchDocument, ref rect);
                SchDocument.GetState_ViewNotifier().Notify_ZoomOnRectangle(rect);
            }
            else if (view is ISCH_GraphicalViewInterface)
            {
                TCoordRect rect = new TCoordRect() { Bottom = 0, Left = 0, Right = 0, Top = 0 };
                if (HarnessHelper.Document_ChooseRectangleInteractively(ref rect, Resources.ChooseFirstCorner, Resources.ChooseSecondCorner, false))
                {
                    SchDocument.GetState_ViewNotifier().Notify_ZoomOnRectangle(rect);
                }
            }
        }

        /// <summary>
        /// Builds a Width by Height rectangle centred on Location.X/Y and clamped to the sheet.
        /// Example: centre (1000, 800), width 400 and height 200 give corners (800, 900) and (1200,
        /// 700). Odd sizes lose one unit to integer division. Missing values fall back to an
        /// interactive pick.
        /// </summary>
        private void ZoomPoint(RT_ClientServerInterface.IServerDocumentView view, Dictionary<string, string> parameterList)
        {
            TLocation centerLocation = new TLocation() { X = -1, Y = -1 };
            TLocation sizes = new TLocation() { X = -1, Y = -1 };

            parameterList.ParameterExistsAndParseValue("Location.X", ref centerLocation.X, ParameterUtils.ParseInt);
            parameterList.ParameterExistsAndParseValue("Location.Y", ref centerLocation.Y, ParameterUtils.ParseInt);
            parameterList.ParameterExistsAndParseValue("Width", ref sizes.X, ParameterUtils.ParseInt);
            parameterList.ParameterExistsAndParseValue("Height", ref sizes.Y, ParameterUtils.ParseInt);
            if (centerLocation.X != -1 && centerLocation.Y != -1 && sizes.X != -1 && sizes.Y != -1)
            {
                TLocation location1 = new TLocation() { X = centerLocation.X - sizes.X / 2, Y = centerLocation.Y + sizes.Y / 2 };
                TLocation location2 = new TLocation() { X = centerLocation.X + sizes.X / 2, Y = centerLocation.Y - sizes.Y / 2 };
                // Each coordinate is clamped to the range 0 to the sheet size, so a rectangle
                // reaching past the sheet is cut at its edge and a negative X becomes 0.
                location1.X = Math.Max(0, Math.Min(location1.X, SchDocument.GetState_SheetSizeX()));
                location1.Y = Math.Max(0, Math.Min(location1.Y, SchDocument.GetState_SheetSizeY()));
                location2.X = Math.Max(0, Math.Min(location2.X, SchDocument.GetState_SheetSizeX()));
                location2.Y = Math.Max(0, Math.Min(location2.Y, SchDocument.GetState_SheetSizeY()));

                GeometryUtils.ConvertToPositiveSlope(ref location1, ref location2);

                TCoordRect rect = new TCoordRect() { Location1 = location1, Location2 = location2 };
                SchDocument.GetState_ViewNotifier().Notify_ZoomOnRectangle(rect);
            }
            else if (view is ISCH_GraphicalViewInterface)
            {                
                TCoordRect rect = new TCoordRect() { Bottom = 0, Left = 0, Right = 0, Top = 0 };
                if (HarnessHelper.Document_ChooseRectangleInteractively(ref rect, Resources.ChooseFirstCorner, Resources.ChooseSecondCorner, true))
                {
                    SchDocument.GetState_ViewNotifier().Notify_ZoomOnRectangle(rect);
                }
            }
        }

        /// <summary>
        /// Copies the view's current virtual rectangle edge by edge into lastViewRect.
        /// Non-graphical views leave it unchanged.
        /// </summary>
        private void DoSaveLastViewRect(RT_ClientServerInterface.IServerDocumentView view)
        {
            if (!(view is ISCH_GraphicalViewInterface graphicalInterface))
            {
                return;
            }
            TMyRect currVirtualRect = graphicalInterface.GetState_VirtualRect();
            lastViewRect.Left = currVirtualRect.Left;
            lastViewRect.Right = currVirtualRect.Right;
            lastViewRect.Top = currVirtualRect.Top;
            lastViewRect.Bottom = currVirtualRect.Bottom;
        }

        /// <summary>
        /// Every action except Last and Redraw counts as changing the view. Last must not save
        /// first, because Zoom_Last does its own swap.
        /// </summary>
        private bool IsZoomActionChangeView(Dictionary<string, string> parameterList)
        {
            if (parameterList.TryGetValue("Action", out string zoomAction))
            {
                if (string.Equals(zoomAction, "Last", StringComparison.OrdinalIgnoreCase) || string.Equals(zoomAction, "Redraw", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion Zoom

        #region Parts placement
        /// <summary>
        /// Places a harness component from a library reference. It loads the component, applies
        /// parameters from one of three sources, optionally applies model parameters and a start
        /// location, and then places or replaces it through the view's object editor. The factory's
        /// global component object serves as the placement template, and its label settings are
        /// restored at the end. Returns the placed object, or null when the template, view, library
        /// or reference is missing.
        /// </summary>
        public IGraphicalObject PlaceIntegratedComponent(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder placementParameters)
        {
            string strPlacementParams = placementParameters.ToString();

            // The factory's global component object for this unit system is the template that the
            // object editor places. Its state is overwritten below and partly restored at the end.
            ISchHarnessComponent placedComponent = ObjectsFactory.Instance.GetGlobalObject(TObjectId.cSCoHarnessComponent, SchDocument.GetState_UnitSystem()) as ISchHarnessComponent;
            if (placedComponent == null)
            {
                return null;
            }

            if (!(view is ISCH_GraphicalViewInterface graphicalInterface))
            {
                return null;
            }

            Dictionary<string, string> paramList = ParameterUtils.ParseParametersStateString(strPlacementParams);

            // retrieve library name and cache key
            paramList.TryGetValue("Library", out string libName);
            // ReplaceComponentId, when present and non-empty, turns the placement into a
            // replacement of that object.
            paramList.TryGetValue("ReplaceComponentId", out string replaceComponentId);
            paramList.TryGetValue("LibReference", out string componentReferenceKey);
            paramList.TryGetValue("SourceLibraryName", out string sourceLibName);
            // SourceLibraryPath, when present, replaces SourceLibraryName as the recorded source
            // library.
            if (paramList.TryGetValue("SourceLibraryPath", out string sourceLibPath))
            {
                sourceLibName = sourceLibPath;
            }
            
            // PartID defaults to 1 when absent. An empty value gives 0, and a non-numeric value
            // makes int.Parse throw a FormatException.
            int partID = 1;
            if (paramList.TryGetValue("PartID", out string partIDString))
            {
                partID = (!string.IsNullOrEmpty(partIDString) ? int.Parse(partIDString) : 0);
            }

            // Library and LibReference are both required; if either is missing or empty, null is
            // returned before anything is loaded.
            if (string.IsNullOrEmpty(libName) || string.IsNullOrEmpty(componentReferenceKey))
            {
                return null;
            }

            // loads reference for placed objects
            var schComponent = HarnessSaveLoadUtils.Instance.CreateAndLoadComponentFromLibrary(componentReferenceKey, libName);
            // A component that cannot be loaded from the library returns null before the template
            // is touched.
            if (schComponent == null)
            {
                return null;
            }
            schComponent.SetState_SourceLibraryName(sourceLibName);

            // Implementations are locked when integrated before any parameters are applied. Three
            // mutually exclusive parameter sources follow: database, design library, or
            // caller-supplied numbered pairs.
            schComponent.LockImplementationsIfIntegrated();

            // set parameters values for placed object from integrated library
            if (paramList.ParameterExistsAndEquals("PlacingFromDatabase", true))
            {
                // set comment hidden if it exists
                if (schComponent.UserParameterExists(strPlacementParams, "Comment"))
                {
                    schComponent.GetState_Comment().SetState_IsHidden(true);
                }

                // additionally specify user attributes if placing from database
                schComponent.SetState_FromDatabaseParameters(strPlacementParams);
            }
            else if (paramList.ParameterExistsAndEquals("PlacingFromDesignLibrary", true))
            {
                schComponent.PrepareForPlacingFromDesignLibrary(strPlacementParams);
            }
            else
            {
                //Set static parameters passed by caller of PlaceIntegratedComponent
                int paramIndex = 0;
                // Pairs are read as ParameterName0/ParameterValue0, ParameterName1 and so on,
                // stopping at the first missing name index. A name without a value is skipped, and
                // a name the component lacks is ignored. Example: names 0 and 2 without 1 applies
                // only index 0.
                while (paramList.TryGetValue($"ParameterName{paramIndex}", out string paramName))
                {
                    if (paramList.TryGetValue($"ParameterValue{paramIndex}", out string paramValue))
                    {
                        schComponent.GetState_ParameterByName(paramName)?.SetState_Text(paramValue);
                    }
                    paramIndex++;
                }
            }

            schComponent.TrySetCurrentFootprintFromParameters(strPlacementParams);

            //Set model specific parameters passed by caller of PlaceIntegratedComponent
            if (paramList.TryGetValue("ModelType", out string modelType))
            {
                // The reference implementation is the current one of the requested model type, or
                // the first one listed when none is current. With no implementation of that type,
                // the model parameters are ignored.
                IImplementation refImpl = null;
                SafeInterfaceList implementationsList = new SafeInterfaceList();
                schComponent.GetState_ImplementationsByModelType(implementationsList, modelType);
                foreach (IImplementation implementation in SafeInterfaceList.GetItems<IImplementation>(implementationsList))
                {
                    if (refImpl == null)
                    {
                        refImpl = implementation;
                    }
                    if (implementation.GetState_IsCurrent())
                    {
                        refImpl = implementation;
                        break;
                    }
                }

                if (refImpl != null)
                {
                    int paramIndex = 0;
                    while (paramList.TryGetValue($"ModelParameterName{paramIndex}", out string paramName))
                    {
                        if (paramList.TryGetValue($"ModelParameterValue{paramIndex}", out string paramValue))
                        {
                            // A model parameter is looked up on the implementation first and then
                            // on the component. It changes only when ModelParameterAppend{n}
                            // exists: TRUE in any case appends the value, and anything else
                            // replaces it. Example: text 10k, value R and append TRUE give 10kR.
                            ISchParameter refParam = refImpl.GetState_ParameterByName(paramName) ?? schComponent.GetState_ParameterByName(paramName);
                            if (refParam != null && paramList.TryGetValue($"ModelParameterAppend{paramIndex}", out string paramAppend))
                            {
                                if (paramAppend.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                                {
                                    refParam.SetState_Text(refParam.GetState_Text() + paramValue);
                                }
                                else
                                {
                                    refParam.SetState_Text(paramValue);
                                }
                            }
                        }
                        paramIndex++;
                    }
                }
            }

            // get placement params and determine mode for placement
            bool moveMode = false;
            // Both Location.X and Location.Y must parse as integers. Then the component is
            // pre-positioned and the caller's parameters are passed on to PlaceObject.
            if (paramList.TryGetValue("Location.X", out string longMoveX) && paramList.TryGetValue("Location.Y", out string longMoveY) &&
                int.TryParse(longMoveX, out int longMoveXInt) && int.TryParse(longMoveY, out int longMoveYInt))
            {
                schComponent.MoveToXY(longMoveXInt, longMoveYInt);
                moveMode = true;
            }

            TPlacementMode placementMode = TPlacementMode.cPMMove;
            // PlacementMode=Single places once; otherwise the default move mode is used.
            if (paramList.ParameterExistsAndEquals("PlacementMode", "Single"))
            {
                placementMode = TPlacementMode.cPMOneTime;
            }

            // placedComp is a replica of the template taken before the loaded component is copied
            // into it, so the previous label settings can be applied again afterwards.
            ISchComponent placedComp = placedComponent.I_Replicate_ForgetOriginal() as ISchComponent;
            schComponent.I_CopyTo_ForgetOriginal(placedComponent);

            // set respecting label preferences
            if (SchDataPreferences.Instance.GetDefaultPrimOverridesLibraryComment())
            {
                // When the preferences let defaults override library labels, the comment and
                // designator display and preference attributes from the saved replica are copied
                // over the ones just loaded. A designator whose identifier is locked also locks
                // the placed designator.
                ISchParameter commentLib = placedComp.GetState_Comment();
                commentLib.CopyTo_DisplayAttributes(placedComponent.GetState_Comment());
                commentLib.CopyTo_PreferenceAttributes(placedComponent.GetState_Comment());
            }
            if (SchDataPreferences.Instance.GetDefaultPrimOverridesLibraryDesignator())
            {
                IDesignator designatorLib = placedComp.GetState_Designator();
                designatorLib.CopyTo_DisplayAttributes(placedComponent.GetState_Designator());
                designatorLib.CopyTo_PreferenceAttributes(placedComponent.GetState_Designator());
                if (designatorLib.GetState_ReadOnlyState() == TParameter_ReadOnlyState.cPROnlyDesignatorIdentifierLocked)
                {
                    placedComponent.SetState_DesignatorLocked(true);
                }
            }
            // The part id parsed above is set on the template before placement.
            placedComponent.SetState_CurrentPartID(partID);


            IGraphicalObject outObject = null;
            using (ComWrapper<SCHInterfaces.IObjectGraphicalEditor> objectEditor = new ComWrapper<IObjectGraphicalEditor>(graphicalInterface.ObjectEditor()))
            {
                // A replacement passes the component id as the second parameter builder and empty
                // placement parameters; without a replacement, PlaceObject runs in the chosen
                // mode.
                if (!string.IsNullOrEmpty(replaceComponentId))
                {
                    objectEditor.Value.ReplaceObject(TObjectId.cSCoHarnessComponent, new StringBuilder(), new StringBuilder(replaceComponentId), SchDocument, graphicalInterface, ref outObject);
                }
                else
                {
                    if (moveMode)
                    {
                        objectEditor.Value.PlaceObject(TObjectId.cSCoHarnessComponent, placementParameters, placementMode, SchDocument, graphicalInterface, ref outObject, null, 0);
                    }
                    else
                    {
                        objectEditor.Value.PlaceObject(TObjectId.cSCoHarnessComponent, new StringBuilder(), placementMode, SchDocument, graphicalInterface, ref outObject);
                    }
                }
            }

            //Set designator, if it exists. Otherwise its value would be autoincremented when placing new component
            if (outObject is SCHInterfaces.ISchComponent placedComponentInstance)
            {
                if (paramList.TryGetValue("Designator", out string designatorValue))
                {
                    placedComponentInstance.GetState_Designator().SetState_Text(designatorValue);
                }
            }

            // copies text labels configured in library back to cached object to restore
            if (SchDataPreferences.Instance.GetDefaultPrimsPermanent())
            {
                // If default primitives are permanent, the whole saved replica goes back into the
                // template. Otherwise only its comment and designator display and preference
                // attributes are restored.
                placedComp.I_CopyTo_ForgetOriginal(placedComponent);
            }
            else
            {
                ISchParameter commentLib = placedComp.GetState_Comment();
                commentLib.CopyTo_DisplayAttributes(placedComponent.GetState_Comment());
                commentLib.CopyTo_PreferenceAttributes(placedComponent.GetState_Comment());
                IDesignator designatorLib = placedComp.GetState_Designator();
                designatorLib.CopyTo_DisplayAttributes(placedComponent.GetState_Designator());
                designatorLib.CopyTo_PreferenceAttributes(placedComponent.GetState_Designator());
            }

            return outObject;            
        }

        public void PlaceIntegratedComponentFromDB(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PlaceIntegratedComponentFromVault(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }
        #endregion Parts placement

        #region Other methods
        public void SelectColor(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void SelectAreaColor(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void SelectFontName(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void SelectFontSize(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void FilterExamples(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void OffsetSelection(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void LineOrBorderWidthSelect(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void LineStyleSelect(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void PolylineArrowsAttributes(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void LinkSchDocToReleaseVault(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ReleaseSchDocument(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ReleaseSchDocumentToTC2(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void RoundCoords(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void GetColorSelectState(object argContext, System.Text.StringBuilder argParameters, ref bool argEnabled, ref bool argChecked,
            ref bool argVisible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImageFile)
        {
            throw new System.NotImplementedException();
        }

        public void GetAreaColorSelectState(object argContext, System.Text.StringBuilder argParameters, ref bool argEnabled, ref bool argChecked,
            ref bool argVisible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImageFile)
        {
            throw new System.NotImplementedException();
        }

        public void GetFontNameSelectState(object argContext, System.Text.StringBuilder argParameters, ref bool argEnabled, ref bool argChecked,
            ref bool argVisible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImageFile)
        {
            throw new System.NotImplementedException();
        }

        public void GetFontSizeSelectState(object argContext, System.Text.StringBuilder argParameters, ref bool argEnabled, ref bool argChecked,
            ref bool argVisible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImageFile)
        {
            throw new System.NotImplementedException();
        }
        #endregion

        #region State command methods
        /// <summary>
        /// State pattern shared by several commands: enabled when something is selected, and
        /// visible unless the request is context-sensitive and disabled. Example: a right-click
        /// menu with no selection hides the item, while a toolbar shows it greyed out.
        /// </summary>
        public void GetState_AlignObjects(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder parameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = SchDocument.GetState_SelectedObjects().Count() > 0;
            visible = !IsContextSensitive(parameters.ToString()) || enabled;
        }

        public void GetState_Clear(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder parameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = SchDocument.GetState_SelectedObjects().Count() > 0;
            visible = !IsContextSensitive(parameters.ToString()) || enabled;
        }

        public void GetState_Copy(RT_ClientServerInterface.IServerDocumentView argView, StringBuilder parametersString, ref bool enabled, ref bool argChecked, ref bool visible, StringBuilder caption, StringBuilder image)
        {
            enabled = SchDocument.GetState_SelectedObjects().Count() > 0;
            visible = !IsContextSensitive(parametersString.ToString()) || enabled;
        }

        /// <summary>
        /// A command that reports both enabled and visible as false this way is hidden in menus and
        /// toolbars for this document.
        /// </summary>
        public void GetState_CopyComponentToLibrary(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_Cut(RT_ClientServerInterface.IServerDocumentView view, StringBuilder parametersString, ref bool enabled, ref bool argChecked, ref bool visible, StringBuilder caption, StringBuilder image)
        {
            enabled = SchDocument.GetState_SelectedObjects().Count() > 0;
            visible = !IsContextSensitive(parametersString.ToString()) || enabled;
        }

        public void GetState_Deselect(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            CheckSelectionState(view, parameters,  out enabled,  out visible);
        }

        public void GetState_ChangeCurrentTemplate(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ChangeObject(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ChangeSingleObject(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ChooseComponentAlternatePart(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_CollapseRTFLink(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_RefreshRTFLink(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ComponentVariant(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_CreateSheetFromSheetSymbol(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_CreateSheetSymbolFromSheet(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_CrossProbeChoose(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_CrossReference(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_DownHierarchy(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        /// <summary>
        /// Drag is always enabled except for Action=SelectedObjects, which needs a selection.
        /// Visibility follows the usual context-sensitive rule.
        /// </summary>
        public void GetState_Drag(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            string docky = parameters.ToString();
            Dictionary<string, string> paramList = ParameterUtils.ParseParametersStateString(docky);
            if (paramList.TryGetValue("Action", out string act) && string.Equals(act, "SelectedObjects", StringComparison.OrdinalIgnoreCase))
            {
                enabled = SchDocument.GetState_SelectedObjects().Count() > 0;
            }
            else
            {
                enabled = true;
            }
            visible = !IsContextSensitive(docky) || enabled;
        }

        public void GetState_FilterSelect(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_IncrementComponentPartNumber(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ManageUnions(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_MirrorSelectedSheetSymbol(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_MoveSelectedObjects(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_NextComponentPart(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_OpenURL(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        /// <summary>
        /// Leaves every flag untouched when the module is not a clipboard. RubberStamp needs a
        /// graphical view, a selection and no active rubber-stamp mode; any other paste is enabled
        /// when the clipboard has something to paste.
        /// </summary>
        public void GetState_Paste(RT_ClientServerInterface.IServerDocumentView view, StringBuilder parametersString, ref bool enabled, ref bool argChecked, ref bool visible, StringBuilder caption, StringBuilder image)
        {
            if (!(GetServerModule() is ISchClipboard module))
            {
                return;
            }

            Dictionary<string, string> paramList = ParameterUtils.ParseParametersStateString(parametersString.ToString());
            if (paramList.ParameterExistsAndEquals("Action", "RubberStamp"))
            {
                enabled = (view is ISCH_GraphicalViewInterface && SchDocument.GetState_SelectedObjects().Count() > 0 && !module.InRubberStampMode());
            }
            else
            {
                enabled = (module.NothingToPaste(this, true, false) == false);
            }
            visible = !IsContextSensitive(parametersString.ToString()) || enabled;
        }

        public void GetState_PlaceBus(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_PlaceBusEntry(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_PlaceHarnessConnector(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        /// <summary>
        /// Only the caption is set, renaming the net-label command to Wire Label; enabled and
        /// visible keep the values passed in.
        /// </summary>
        public void GetState_PlaceNetLabel(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool argVisible,
            System.Text.StringBuilder caption, System.Text.StringBuilder argImage)
        {
            caption.Append("Wire Label");
        }

        public void GetState_PlaceNoERC(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        /// <summary>
        /// Sets enabled only; visibility keeps the caller's value.
        /// </summary>
        public void GetState_PlacePart(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool argVisible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = true;
        }

        public void GetState_PlacePort(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_PlacePowerPort(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        /// <summary>
        /// Splice placement is always enabled and visible.
        /// </summary>
        public void GetState_PlaceSplice(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = true;
            visible = true;
        }
        public void GetState_PlaceSheetEntry(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_PlaceSheetSymbol(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_PlaceWire(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        /// <summary>
        /// Reports hidden and disabled by default; it is virtual, so a derived document can
        /// override it together with PlaceHarnessWire.
        /// </summary>
        public virtual void GetState_PlaceHarnessWire(IServerDocumentView view, StringBuilder parameters, ref bool enabled, ref bool argChecked, ref bool visible, StringBuilder caption, StringBuilder argImage)
        {
            visible = false;
            enabled = false;
        }
        
        public void GetState_PreviousComponentPart(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool argVisible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
        }
        /// <summary>
        /// An empty redo stack gives the Nothing to Redo caption. Otherwise redo is enabled only at
        /// process depth 0, which is stricter than the depth test in Redo, and the caption says
        /// whether it can run.
        /// </summary>
        public void GetState_Redo(RT_ClientServerInterface.IServerDocumentView view, StringBuilder parameters, ref bool enabled, ref bool argChecked, ref bool visible, StringBuilder caption, StringBuilder image)
        {
            if (UndoRedo.Value.RedoIsEmpty())
            {
                enabled = false;
                caption.Append("Nothing to Redo");
                visible = !IsContextSensitive(parameters.ToString()) || enabled;
            }
            else
            {
                enabled = GetServerModule().GetProcessControl().GetProcessDepth() < 1;
                if (enabled)
                {
                    caption.Append("&Redo");
                }
                else
                {
                    caption.Append("Can't Redo");
                }
                visible = !IsContextSensitive(parameters.ToString()) || enabled;
            }
        }

        public void GetState_RefactorSheetSymbol(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_RefactorSubcircuit(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_RenameSheetSymbolFileName(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ReverseSelectedSheetEntryOrder(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        /// <summary>
        /// For a graphical view the command is enabled, except from a context menu, where it needs
        /// at least one schematic or library primitive among the context-menu objects.
        /// Non-graphical views leave the flags as passed.
        /// </summary>
        public void GetState_RotateSelectedObjects(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parametersString, ref bool enabled, ref bool argChecked, ref bool argVisible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            if (view is ISCH_GraphicalViewInterface graphicalInterface)
            {
                enabled = true;
                bool contextSensitive = ParameterUtils.ParseParametersStateString(parametersString.ToString()).ParameterExistsAndEquals("ContextSensitive", true);
                if (contextSensitive)
                {
                    enabled = CountContextMenuObjects(graphicalInterface, new TObjectSet((SchDataConsts.SchPrimitiveSet.Union(SchDataConsts.LibPrimitiveSet)).ToArray())) > 0;
                }
                argVisible = !contextSensitive || enabled;
            }
        }

        /// <summary>
        /// Walks every TObjectId enum value and adds the view's context-menu count for each one in
        /// objectSet.
        /// </summary>
        private int CountContextMenuObjects(ISCH_GraphicalViewInterface graphicalViewInterface, TObjectSet objectSet)
        {
            int sum = 0;
            foreach (TObjectId objectId in Enum.GetValues(typeof(TObjectId)).Cast<TObjectId>())
            {
                if (objectSet.ContainsValue(objectId))
                {
                    sum += graphicalViewInterface.GetState_ContextMenuObjectsCount(objectId);
                }
            }
            return sum;
        }

        public void GetState_ScanComponent(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_Select(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            CheckSelectionState(view, parameters,  out enabled,  out visible);
        }


        /// <summary>
        /// Shared by Select and Deselect. Non-graphical views are disabled and hidden. AllInUnion
        /// from a context menu requires the top object under the popup to sit in a top-level
        /// container with a non-zero union index. Every other action is enabled and visible.
        /// </summary>
        private void CheckSelectionState(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parameters, out bool enabled, out bool visible)
        {
            if (!(view is ISCH_GraphicalViewInterface graphicalView))
            {
                enabled = false;
                visible = false;
                return;
            }
            string docky = parameters.ToString();
            Dictionary<string, string> paramList = ParameterUtils.ParseParametersStateString(docky);
            if (paramList.TryGetValue("Action", out string act) && string.Equals(act, "AllInUnion", StringComparison.OrdinalIgnoreCase))
            {
                if (IsContextSensitive(docky))
                {
                    enabled = false;
                    SCHInterfaces.ISchHitTest hitTest = graphicalView.GetPopupMenuHitTest();
                    if (hitTest != null)
                    {
                        SCHInterfaces.IGraphicalObject graphicalObject = hitTest.GetTopObject();
                        // GetOwnerTopLevelContainer returns null for an object with no owner
                        // document, which leaves the command disabled.
                        SCHInterfaces.IGraphicalObject parentObject = GetOwnerTopLevelContainer(graphicalObject);
                        if (parentObject != null)
                        {
                            enabled = parentObject.GetState_UnionIndex() != 0;
                        }
                    }
                }
                else
                {
                    enabled = true;
                }
                visible = enabled;
            }
            else
            {
                enabled = true;
                visible = true;
            }
        }

        public void GetState_SwapSelectedSheetEntrySide(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_SynchronizeHierarchy(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ToggleComponentDisplayMode(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ToggleComponentFittedInPhysicalSheet(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ToggleHiddenPins(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ToggleIOTypeInSelectedSheetSymbol(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ToggleSelectedSheetEntryIO(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        /// <summary>
        /// Same logic as GetState_Redo, applied to the undo stack and the undo captions.
        /// </summary>
        public void GetState_Undo(RT_ClientServerInterface.IServerDocumentView view, StringBuilder parameters, ref bool enabled, ref bool checkedValue, ref bool visible, StringBuilder caption, StringBuilder image)
        {
            if (UndoRedo.Value.UndoIsEmpty())
            {
                enabled = false;
                caption.Append("Nothing to Undo");
                visible = !IsContextSensitive(parameters.ToString()) || enabled;
            }
            else
            {
                enabled = GetServerModule().GetProcessControl().GetProcessDepth() < 1;
                if (enabled)
                {
                    caption.Append("&Undo");
                }
                else
                {
                    caption.Append("Can''t Undo");
                }

                visible = !IsContextSensitive(parameters.ToString()) || enabled;
            }
        }

        /// <summary>
        /// Zoom to Underlined is disabled and hidden. Zoom Last is disabled while no view has been
        /// saved. Otherwise enabled keeps what the caller passed.
        /// </summary>
        public void GetState_Zoom(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder parameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            Dictionary<string, string> paramList = ParameterUtils.ParseParametersStateString(parameters.ToString());
            if (paramList.ParameterExistsAndEquals("Object", "Underlined"))
            {
                enabled = false;
                visible = false;
                return;
            }
            if (paramList.ParameterExistsAndEquals("Action", "Last") && GeometryUtils.RectangleEqualRectangle(lastViewRect, RtSchematicExt.EmptyLastZoomRectangle))
            {
                enabled = false;
            }
            visible = !IsContextSensitive(parameters.ToString()) || enabled;
        }

        public void GetState_FilterExamples(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_OffsetSelection(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_LineOrBorderWidthSelect(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_LineStyleSelect(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_PolylineArrowsAttributes(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_PlaceHarnessEntry(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_PlaceSignalHarness(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }        
        
        public void GetState_LinkDocumentToReleaseVault(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ReleaseDocument(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ReleaseDocumentToTC2(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_PlacePredefinedHarnessConnector(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }
        #endregion

        /// <summary>
        /// Generic state query for commands without a dedicated GetState_ method. Component
        /// placement and comment creation are enabled and shown, parameter sets are hidden, and
        /// others are left untouched. A document that is not editable then disables whatever was
        /// set.
        /// </summary>
        public void GetCommandState(StringBuilder commandName, StringBuilder parameters, RT_ClientServerInterface.IServerDocumentView context, ref bool enabled, ref bool checkedVal, ref bool visible)
        {
            switch (commandName.ToString())
            {                
                case "PlaceIntegratedComponent":
                case "PlaceIntegratedHarnessComponent":
                    enabled = true;
                    visible = true;
                    break;

                case "CreateCommentThread":
                    enabled = true;
                    visible = true;
                    break;

                case "PlaceParameterSet":
                    enabled = false;
                    visible = false;
                    break;

            }

            if (SchDocument.GetState_IsEditable() == false)
            {
                enabled = false;
            }
        }

        public void GetState_CasualTemplateFeatures(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ConfigurationTemplates(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_UpdateCurrentTemplate(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_RemoveTemplate(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        /// <summary>
        /// Creates a comment thread for this document, or with Kind=Freehand starts a review on an
        /// existing thread. Before that it checks the offline comment limit, the server connection,
        /// that the file exists on disk, version control for projects without online
        /// synchronization, and that the document has a unique id.
        /// </summary>
        public void CreateCommentThread(RT_ClientServerInterface.IServerDocumentView view, StringBuilder parametersString)
        {
            if (!(view is ISCH_GraphicalViewInterface graphicalInterface))
            {
                return;
            }
            
            Dictionary<string, string> paramList = ParameterUtils.ParseParametersStateString(parametersString.ToString());
            RT_Workspace.IProject proj = SchDocument.GetState_DocumentName().GetProjectByDocumentPath();

            string projGuid = CommentUtils.GetCommentsProjectGUID(proj, out bool isOfflineComment);
            if (paramList.TryGetValue("Source", out string source))
            {
                CommentUtils.TrackPlaceCommentAnalytics(source);
            }

            // Offline projects allow fewer than three threads, counted by the comment service for
            // the project GUID. With two existing threads a new one is allowed; with three it is
            // refused.
            bool CheckOfflineCommentsLimit(string prjGuid)
            {
                Rt_Comments.Interfaces.ICommentService commentService = IoCProvider.Resolve<Rt_Comments.Interfaces.ICommentService>();

                return commentService.GetCommentThreadsCount(prjGuid, true) < 3;
            }

            // Freehand requests skip the offline limit, since that path below only reviews an
            // existing thread and never creates one.
            if (isOfflineComment && !ParameterUtils.ParameterExistsAndEquals(paramList, "Kind", "Freehand") && !CheckOfflineCommentsLimit(projGuid))
            {
                CommentUtils.ShowOfflineCommentsLimitExceededDialog();
                return;
            }

            // Online comments on a project that is not shared with the user need a reachable
            // server with a comments service; otherwise the command stops without a message.
            if (!isOfflineComment && !proj.DM_IsSharedWithMe() && (!EDP.Utils.CheckServerConnection() || EDP.Utils.GetDXPServerManager().GetCommentsService() == null))
            {
                return;
            }

            if (!File.Exists(GetFileName()))
            {
                DXP.Utils.ShowWarning(Resources.DocumentShouldBeSavedFirst, "");
                return;
            }
            if (!proj.DM_GetIsActiveOnlineSynchronization() && !isOfflineComment)
            {
                // Without online synchronization, online comments require the file to be under
                // version control.
                if (!VCS.GlobalVars.VcsManager.GetDocumentStatus(GetFileName()).GetValues().Contains(TVCSStatus.cVCSStControlled))
                {
                    DXP.Utils.ShowWarning(Resources.DocumentIsNotUnderVersionControl, "");
                    return;
                }
            }

            string uniqueId = SchDocument.GetState_UniqueId();
            if (string.IsNullOrEmpty(uniqueId))
            {
                return;
            }

            Rt_Comments.Interfaces.ICommentThreadGraphical commentThread;
            if (ParameterUtils.ParameterExistsAndEquals(paramList, "Kind", "Freehand"))
            {
                // Without a ThreadId parameter, the first active comment thread in the document is
                // used. With neither, nothing happens.
                if (!paramList.TryGetValue("ThreadId", out string existingThreadId) || string.IsNullOrEmpty(existingThreadId))
                {
                    SCHInterfaces.ICommentThread thread = CommentUtils.FindAnyActiveCommentThread(SchDocument);
                    if (thread != null)
                    {
                        existingThreadId = thread.GetThreadId();
                    }
                }

                if (!string.IsNullOrEmpty(existingThreadId))
                {
                    // The thread is activated without a popup and then passed to the review
                    // process together with the raw parameter string.
                    SetActiveCommentThread(existingThreadId, false);
                    HarnessHelper.EventsReview_StartReviewProcess(projGuid, this, existingThreadId, parametersString);
                }
                return;
            }

            // A new thread starts with no active thread. The created thread becomes active with
            // its popup when the helper returns one.
            ClearActiveCommentThread();
            if ((commentThread = HarnessHelper.Editor_CommentThread_DoCreateCommentThread(graphicalInterface, projGuid, uniqueId) as Rt_Comments.Interfaces.ICommentThreadGraphical) != null)
            {
                SetActiveCommentThread(commentThread.GetThreadId(), true);
            }
        }

        /// <summary>
        /// Starts hidden and disabled, then shows the command with an image chosen by connection.
        /// Offline projects need offline comments to be allowed. Shared projects need a logged-in
        /// portal. Projects without a comments service need a logged-in portal and no enterprise
        /// vault. Otherwise the project's vault GUID must match the connected enterprise vault.
        /// </summary>
        public void GetState_CreateCommentThread(RT_ClientServerInterface.IServerDocumentView view, System.Text.StringBuilder parametersString, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder caption, System.Text.StringBuilder image)
        {
            enabled = false;
            visible = false;

            if (!CanCreateComment(out RT_Workspace.IProject project, out Rt_EDMS.IEDMS_DXPServerManager dxpServerManager, out bool isOfflineComment))
            {
                return;
            }

            Rt_Portal.IPortal portal = DXP.GlobalVars.Portal;
            if (isOfflineComment)
            {
                if (!CommentUtils.GetIsOfflineCommentsAllowed())
                {
                    return;
                }

                // Offline comments always use the disconnected cloud image.
                image.Clear();
                image.Append("CloudComment-Disconnected");
            }
            else if (project.DM_IsSharedWithMe())
            {
                if (portal == null || !portal.LoggedIn())
                {
                    return;
                }

                if (!CommentUtils.HideNonAvailableServerActions)
                {
                    image.Clear();
                    image.Append("CloudComment");
                }
            }
            else if (dxpServerManager.GetCommentsService() == null)
            {
                if (dxpServerManager.GetEnterpriseVault() != null || CommentUtils.HideNonAvailableServerActions)
                {
                    return;
                }

                if (portal == null || !portal.LoggedIn())
                {
                    return;
                }
                image.Clear();
                image.Append("CloudComment-Disconnected");

            }
            else
            {
                if (dxpServerManager.GetEnterpriseVault() == null ||
                    !string.Equals(project.DM_VaultGUID(), dxpServerManager.GetEnterpriseVault().GetVaultGUID(), StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                if (!CommentUtils.HideNonAvailableServerActions)
                {
                    // Unless server actions are hidden, the image follows the current workspace
                    // connection.
                    string newImage = DXP.Edms.IsConnectedToWorkspace() ? "CloudComment" : "CloudComment-Disconnected";
                    image.Clear();
                    image.Append(newImage);
                }
            }
            enabled = visible = true;
        }

        /// <summary>
        /// Succeeds when a server manager exists, the document belongs to a project, and that
        /// project yields a non-empty comments GUID. isOfflineComment comes from the GUID lookup.
        /// </summary>
        private bool CanCreateComment(out RT_Workspace.IProject project, out Rt_EDMS.IEDMS_DXPServerManager dxpServerManager, out bool isOfflineComment)
        {
            isOfflineComment = false;

            project = null;
            dxpServerManager = EDP.Utils.GetDXPServerManager();
            if (dxpServerManager == null)
            {
                return false;
            }

            project = SchDocument.GetState_DocumentName().GetProjectByDocumentPath();
            if (project == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(CommentUtils.GetCommentsProjectGUID(project, out isOfflineComment)))
            {
                return false;
            }

            return true;
        }

        public void GetState_Export(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ExportEx(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_Import(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void ImportDocument(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ExportDocument(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ExportDocumentEx(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void ExportDocumentExSetup(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void NetColors(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void GetState_NetColors(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_SetupPreferences(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void UpdatePartsToLatestRevision(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }
        public void GetState_UpdatePartsToLatestRevision(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void HelpLink(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void GetState_HelpLink(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_CreateComponent(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_DeleteComponentFromLibrary(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_RemoveDuplicateComponentNames(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ChangeComponentName(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_MoveComponentToLibrary(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_ModelManager(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void GetState_UpdateComponentsFromLibraryEditor(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }
        
        /// <summary>
        /// Opens the selection filter form for this document, with UI resources looked up through
        /// the helper.
        /// </summary>
        public void SelectionFilter(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            HarnessHelper.ShowSelectionFilterForm(SchDocument as ISch_Document, UiElementResources.GetBarExtra(HarnessHelper), UiElementResources.GetDropShift(HarnessHelper));
        }

        /// <summary>
        /// The image switches to the active filter icon when any filter entry is disabled.
        /// </summary>
        public void GetState_SelectionFilter(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, System.Text.StringBuilder argCaption, System.Text.StringBuilder image)
        {
            bool IsFilterEnabled()
            {
                SCHInterfaces.ISch_SelectionFilter selectionFilter = SchDocument.GetState_SelectionFilter();
                int objectsCount = selectionFilter.GetState_SelectionObjectsCount();
                for (int i = 0; i < objectsCount; i++)
                {
                    if (selectionFilter.GetState_SelectionObjects(i).GetState_Enabled() == false)
                    {
                        return true;
                    }
                }
                return false;
            }
            enabled = true;
            visible = true;
            image.Append(IsFilterEnabled() ? "SelFilterActive" : "SelFilter");
        }

        public void ConfigurePinSwapper(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public void GetState_ConfigurePinSwapper(RT_ClientServerInterface.IServerDocumentView argView,
            System.Text.StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        public void PlaceReuseBlock(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Forwards to PlaceIntegratedComponent and discards the placed object.
        /// </summary>
        public void PlaceIntegratedHarnessComponent(RT_ClientServerInterface.IServerDocumentView argView, System.Text.StringBuilder argParameters)
        {
            PlaceIntegratedComponent(argView, argParameters);
        }

        /// <summary>
        /// The harness-layout commands are virtual; the base versions throw or report hidden, and a
        /// derived document can override them.
        /// </summary>
        public virtual void PlaceHarnessLayoutLabel(IServerDocumentView view, StringBuilder parameters)
        {
            throw new System.NotImplementedException();
        }

        public virtual void GetState_PlaceHarnessLayoutLabel(RT_ClientServerInterface.IServerDocumentView view, StringBuilder parameters, ref bool enabled, ref bool argChecked, ref bool visible, StringBuilder caption, StringBuilder image)
        {
            enabled = false;
            visible = false;
        }

        public virtual void PlaceHarnessLayoutConnectionPoint(RT_ClientServerInterface.IServerDocumentView argView, StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public virtual void GetState_PlaceHarnessLayoutConnectionPoint(RT_ClientServerInterface.IServerDocumentView argView, StringBuilder argParameters, ref bool enabled, ref bool isChecked, ref bool visible, StringBuilder caption, StringBuilder image)
        {
            enabled = false;
            visible = false;
        }

        public virtual void PlaceHarnessBundle(RT_ClientServerInterface.IServerDocumentView argView, StringBuilder argParameters)
        {
            throw new System.NotImplementedException();
        }

        public virtual void GetState_PlaceHarnessBundle(RT_ClientServerInterface.IServerDocumentView argView, StringBuilder argParameters, ref bool enabled, ref bool argChecked, ref bool visible, StringBuilder argCaption, StringBuilder argImage)
        {
            enabled = false;
            visible = false;
        }

        #region Helping Methods

        /// <summary>
        /// True only when ContextSensitive equals True in any case. For example,
        /// ContextSensitive=true gives true, while ContextSensitive=1 or no key gives false. A null
        /// string is treated as empty.
        /// </summary>
        protected bool IsContextSensitive(string parameters)
        {
            string contextSensitiveString = ParameterUtils.GetParamValueString(parameters ?? string.Empty, "ContextSensitive");
            return !string.IsNullOrEmpty(contextSensitiveString) && string.Equals(contextSensitiveString, "True", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Return true if CTRL button is pressed
        /// </summary>
        /// <returns></returns>
        private bool ControlKeyDown()
        {
            // GetKeyState returns a negative value while the key is held, because the high-order
            // bit of its result is set.
            return (WindowsAPI.GetKeyState(17) < 0);
        }

        /// <summary>
        /// Return true if SHIFT button is pressed
        /// </summary>
        /// <returns></returns>
        private bool ShiftKeyDown()
        {
            return (WindowsAPI.GetKeyState(16) < 0);
        }

        /// <summary>
        /// Edits one hit object according to the always-drag preference and the modifier keys. With
        /// always-drag, Ctrl moves, Shift replicates, a comment or a selected object hit on a
        /// handle opens property editing, and anything else drags. Without it, Ctrl drags, Shift
        /// replicates, a comment or any selected object opens property editing, and a plain click
        /// moves.
        /// </summary>
        private void GraphicallyModifyObject(TLocation location, ISCH_GraphicalViewInterface view, IGraphicalObject hitObject, bool hitOnHandle)
        {
            if (!SchDocument.GetState_IsEditable())
            {
                return;
            }

            if (hitObject == null)
            {
                return;
            }
            if (hitObject.GetState_Disabled())
            {
                return;
            }
            if (hitObject == SchDocument) //is there an object at cursor position?
            {
                return;
            }
            // Drags the single item through a dragger created for this view.
            void ObjectDragging()
            {
                using (ComWrapper<SCHInterfaces.IObjectDragger> objectDragger = CreateObjectDragger(view))
                {
                    objectDragger.Value.DragSingleItem();
                }
            }

            // Moves the object through the editor after lock confirmation. The physical cursor
            // jumps to the click location and is adjusted by preference, and it returns to the old
            // virtual cursor when EditLocation reports false.
            void NormalDragging()
            {
                if (!HarnessHelper.ConfirmUserMovingLockedObject(hitObject as Rt_Schematic.ISch_GraphicalObject))
                {
                    return;
                }
                TLocation virtualCursorLocation = view.GetState_Cursor();
                view.SetState_PhysicalCursorXY(location.X, location.Y);
                HarnessHelper.MoveCursorForPreferences(hitObject as Rt_Schematic.ISch_GraphicalObject, view);
                if (!view.ObjectEditor().EditLocation(hitObject, view, true) && view.ObjectEditor() != null)
                {
                    view.SetState_PhysicalCursorXY(virtualCursorLocation.X, virtualCursorLocation.Y);
                }
            }

            if (SchDataPreferences.Instance.GetAlwaysDrag())
            {
                if (ControlKeyDown())
                {
                    NormalDragging();
                }
                else if (ShiftKeyDown())
                {
                    HarnessHelper.QuickReplicateSingleObject(this, view, hitObject as Rt_Schematic.ISch_GraphicalObject);
                }
                else if (hitObject.GetState_ObjectId() == Rt_Schematic.TObjectId.cSCoComment || (hitObject.GetState_Selection() && hitOnHandle))
                {
                    view.ObjectEditor().EditProperty(hitObject, view, location);
                }
                else
                {
                    ObjectDragging();
                }
            }
            else
            {
                if (ControlKeyDown())
                {
                    ObjectDragging();
                }
                else if (ShiftKeyDown())
                {
                    HarnessHelper.QuickReplicateSingleObject(this, view, hitObject as Rt_Schematic.ISch_GraphicalObject);
                }
                else if (hitObject.GetState_ObjectId() == Rt_Schematic.TObjectId.cSCoComment || hitObject.GetState_Selection())
                {
                    view.ObjectEditor().EditProperty(hitObject, view, location);
                }
                else
                {
                    NormalDragging();
                }
            }

            {
                // Runs after every branch, including a declined move, so the object always ends
                // resized, drawable and invalidated.
                hitObject.SetState_xSizeySize();
                hitObject.SetEnableDraw(true);
                hitObject.GraphicallyInvalidate();
            }
        }

        /// <summary>
        /// Counterpart for a selection. With always-drag, Ctrl drags through the clipboard, Shift
        /// replicates and a plain press drags. Without it, Ctrl drags, Shift replicates and a plain
        /// press drags through the clipboard.
        /// </summary>
        private void GraphicallyModifySelectedObjects(TLocation location, ISCH_GraphicalViewInterface view)
        {
            void ObjectDragging()
            {
                using (ComWrapper<SCHInterfaces.IObjectDragger> objectDragger = CreateObjectDragger(view))
                {
                    objectDragger.Value.SelectionDrag(false);
                }
            }

            if (!SchDocument.GetState_IsEditable())
            {
                return;
            }
            if (SchDataPreferences.Instance.GetAlwaysDrag())
            {
                if (ControlKeyDown())
                {
                    HarnessHelper.ClipboardDragging(location, this, view);
                    return;
                }
                if (ShiftKeyDown())
                {
                    HarnessHelper.QuickReplicateSelectedObjects(this, view);
                    return;
                }
                ObjectDragging();
                return;
            }
            if (ControlKeyDown())
            {
                ObjectDragging();
                return;
            }
            if (ShiftKeyDown())
            {
                HarnessHelper.QuickReplicateSelectedObjects(this, view);
                return;
            }
            HarnessHelper.ClipboardDragging(location, this, view);
        }

        /// <summary>
        /// Updates the sheet style, fits the virtual world to the workspace size and recomputes the
        /// document's size. FileLoad calls it after drawing is re-enabled.
        /// </summary>
        protected void PrepareForDrawing()
        {
            SchDocument.Update_SheetStyle();
            SchDocument.SetVirtualWorldToWorkspaceSize();
            SchDocument.SetState_xSizeySize();
        }

        /// <summary>
        /// Finds the workspace project holding this file and reports the load to the changes
        /// watcher. A document outside any project, or in the free-documents group, reports an
        /// empty project path. The harness data object is null when SchDocument is not a
        /// data-object owner.
        /// </summary>
        private void PrepareForCompiling()
        {
            string projectPath = string.Empty;

            string docFullPath = GetDocumentName();
            RT_Workspace.IWorkspace workspace = GlobalVars.DXPWorkSpace as RT_Workspace.IWorkspace;
            // Each wrapper receives its parent as the second argument, and both are disposed when
            // the lookups finish. A missing workspace or document gives null values through the ?.
            // operators.
            using (ComWrapperExt<RT_Workspace.IDocument> document = new ComWrapperExt<RT_Workspace.IDocument>(workspace?.DM_GetDocumentFromPath(docFullPath), workspace))
            {
                using (ComWrapperExt<RT_Workspace.IProject> project = new ComWrapperExt<RT_Workspace.IProject>(document.Value?.DM_Project(), document.Value))
                {
                    RT_Workspace.IProject prj = project.Value;
                    if (prj != null && prj.DM_ObjectKind() != TWorkspaceObjectId.cWorkspaceObject_FreeDocuments)
                    {
                        projectPath = prj.DM_ProjectFullPath();
                    }
                }
            }

            HarnessChangesWatcher.DocumentLoading(projectPath, docFullPath, (SchDocument as IDataObjectOwner)?.GetDataObject() as Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessDocument);
        }        
        #endregion

        #region IReleaseResources meethods
        /// <summary>
        /// Always reports support. ReleaseResources then disposes the undo wrapper whatever
        /// argForceRelease says.
        /// </summary>
        public bool SupportReleaseResources()
        {
            return true;
        }

        public void ReleaseResources(bool argForceRelease)
        {
            UndoRedo.Dispose();
        }
        #endregion

        #region IUndoRedo meethods

        /// <summary>
        /// Fixed command names for undo and redo, used through the IUndoRedoSupport interface.
        /// </summary>
        public string GetCommandName_Undo()
        {
            return "Sch:Undo";
        }

        public string GetCommandName_Redo()
        {
            return "Sch:Redo";
        }
        #endregion

        /// <summary>
        /// Returns the owner document of a container, or null for a null container.
        /// </summary>
        private SCHInterfaces.ISchDocument GetOwnerDocument(SCHInterfaces.IBasicContainer container)
        {
            if (container == null)
            {
                return null;
            }
            return container.GetOwnerDocumentExt();
        }

        /// <summary>
        /// Walks up from the container until the parent is null, a sheet or a library, and returns
        /// the last object below that point as a graphical object. Returns null when the container
        /// has no owner document.
        /// </summary>
        private SCHInterfaces.IGraphicalObject GetOwnerTopLevelContainer(SCHInterfaces.IBasicContainer container)
        {
            if (GetOwnerDocument(container) == null)
            {
                return null;
            }
            SCHInterfaces.IBasicContainer localContainer = container;
            HashSet<TObjectId> ignoreSet = new HashSet<TObjectId>()
            {
                TObjectId.cSCoSheet,
                TObjectId.cSCoSchLib
            };
            // Example: an object inside a component that sits directly on a sheet climbs to the
            // component, because the component's parent is the sheet.
            while (localContainer.GetState_Container() != null && !ignoreSet.Contains(localContainer.GetState_Container().GetState_ObjectId()))
            {
                localContainer = localContainer.GetState_Container();
            }
            return localContainer as SCHInterfaces.IGraphicalObject;
        }

        /// <summary>
        /// Designator, Comment and Description parameters (any case) count as not clearable.
        /// </summary>
        private bool IsNotClearableParam(SCHInterfaces.ISchParameter param)
        {
            string paramName = param.GetState_Name();

            return String.Equals(paramName, "Designator", StringComparison.OrdinalIgnoreCase) ||
                   String.Equals(paramName, "Comment", StringComparison.OrdinalIgnoreCase) ||
                   String.Equals(paramName, "Description", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True when the selection holds any object that has a container and can be deleted. A
        /// parameter qualifies when its name is clearable, or when its container neither holds it
        /// as a field object nor is a library, since &amp;&amp; binds tighter than ||.
        /// Implementation objects qualify only inside a library.
        /// </summary>
        private bool HasSelectedObjectsForClear()
        {
            SCHInterfaces.ISelectedObjects selectedObjects = SchDocument.GetState_SelectedObjects();
            if (selectedObjects != null)
            {
                int count = selectedObjects.Count();
                for (int i = 0; i < count; i++)
                {
                    SCHInterfaces.IGraphicalObject graphicalObject = selectedObjects.At(i);
                    SCHInterfaces.IBasicContainer container = graphicalObject.GetState_Container();
                    if (container != null && graphicalObject.CanDelete())
                    {
                        {
                            SCHInterfaces.ISchParameter param = graphicalObject as SCHInterfaces.ISchParameter;
                            if (param == null || !IsNotClearableParam(param) || !container.ContainsAsFieldObject(param) && !(container is SCHInterfaces.ISchLib))
                            {
                                if (graphicalObject.GetState_ObjectId() != TObjectId.cSCoImpl)
                                {
                                    return true;
                                }
                                if (container is SCHInterfaces.ISchLib)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Wraps a new undo stack from HarnessHelper. This class does not store it, so the caller
        /// owns the wrapper.
        /// </summary>
        protected ComWrapper<SCHInterfaces.IUndoRedo> CreateUndoRedo()
        {
            return new ComWrapper<SCHInterfaces.IUndoRedo>(HarnessHelper.CreateUndoRedo() as SCHInterfaces.IUndoRedo);
        }


        /// <summary>
        /// Renders the document through a metafile painter with errors, comments and workspace
        /// drawing turned off, then exports the painter's geometry. The vertical system font is the
        /// horizontal font's spec at rotation 90. The destination rectangle is the document's own
        /// bounds with corners ordered so Left &lt;= Right and Top &lt;= Bottom.
        /// </summary>
        public IGeometryOperationList ExportGeometry()
        {
            SCHInterfaces.ISCHPainter painter = PainterFactory.Instance.CreateMetafilePainter();
            painter.SetState_DisplayErrors(false);
            painter.SetState_DrawComments(false);
            painter.SetState_DrawWorkspace(false);
            painter.SetState_HorizontalSysFontId(SchDocument.GetState_SystemFont());
            ISch_FontManager fontManager = SCH.GlobalVars.SchServer.GetState_FontManager();
            // Defaults passed by ref, which GetFontSpec overwrites with the system font's
            // settings.
            int size = 10;
            int rotation = 0;
            bool bold = false;
            bool italic = false;
            bool underline = false;
            bool strikeOut = false;
            string fontName = string.Empty;
            fontManager.GetFontSpec(SchDocument.GetState_SystemFont(), ref size, ref rotation, ref bold, ref italic, ref underline, ref strikeOut, ref fontName);
            painter.SetState_VerticalSysFontId(fontManager.GetFontID(size, 90, bold, italic, underline, strikeOut, fontName));
            TCoordRect virtualRect = SchDocument.GetState_OwnBoundingRectangle();
            TRect destinationRect = new TRect();
            destinationRect.Left = Math.Min(virtualRect.x1, virtualRect.x2);
            destinationRect.Right = Math.Max(virtualRect.x1, virtualRect.x2);
            destinationRect.Top = Math.Min(virtualRect.y1, virtualRect.y2);
            destinationRect.Bottom = Math.Max(virtualRect.y1, virtualRect.y2);
            painter.Export_ToScreen_Show(SchDocument, TDrawQuality.cDQHigh, false, false, false);
            painter.SetVirtualRectOnRect(destinationRect, virtualRect.x1, virtualRect.y1, virtualRect.x2, virtualRect.y2);
            return (painter as IGeometryExporter).ExportGeometry();
        }

        /// <summary>
        /// True for the two harness document object kinds. The ordering commands use it to refuse
        /// reordering the document itself.
        /// </summary>
        protected bool IsHarnessDocument(TObjectId objectId)
        {
            return objectId == TObjectId.cSCoHarnessWiringDiagram || objectId == TObjectId.cSCoHarnessLayoutDrawing;
        }

        /// <summary>
        /// Follows graphical containers to the outermost one and invalidates it. An object without
        /// a container invalidates itself.
        /// </summary>
        protected void InvalidateContainer(SCHInterfaces.IGraphicalObject graphicalObject)
        {
            SCHInterfaces.IGraphicalObject graphicalContainer = graphicalObject;
            while (graphicalContainer.GetState_GraphicalContainer() != null)
            {
                graphicalContainer = graphicalContainer.GetState_GraphicalContainer();
            }
            graphicalContainer.GraphicallyInvalidate();
        }

        /// <summary>
        /// Draws a full-sheet preview into the image's reference device context using the first
        /// graphical view, and returns false when no graphical view exists. The metafile size is
        /// the sheet size in millimetres times 100. FinalizeFullsizeDrawing runs whenever drawing
        /// has been initialized.
        /// </summary>
        public bool GenerateDocumentPreview(IPreviewImage previewImage)
        {
            SCHInterfaces.ISCH_GraphicalViewInterface graphicalViewInterface = GetFirstGraphicalView();
            if (graphicalViewInterface == null)
            {
                return false;
            }

            const int cuMMUnit = 100;
            const int mmAnisotropic = 8;
            int virtualWidth = SchDocument.GetState_SheetSizeX();
            int virtualHeigth = SchDocument.GetState_SheetSizeY();
            double virtualWidthInMMs = EDP.Utils.CoordToMMs(virtualWidth);
            double virtualHeigthInMMs = EDP.Utils.CoordToMMs(virtualHeigth);
            // Example: a sheet 254 mm wide gives a metafile width of 25400.
            int metafileWidth = Convert.ToInt32(Math.Round(virtualWidthInMMs * cuMMUnit));
            int metafileHeigth = Convert.ToInt32(Math.Round(virtualHeigthInMMs * cuMMUnit));
            IntPtr refDC = previewImage.InitializeFullsizeDrawing(metafileWidth, metafileHeigth);
            try
            {
                // Device pixels per millimetre come from HORZRES/HORZSIZE and VERTRES/VERTSIZE.
                // For example, 1920 pixels over 480 mm makes a 254 mm sheet 1016 device units
                // wide.
                int metafileWidthInFullUnits = Convert.ToInt32(Math.Round(virtualWidthInMMs * WinApi.GetDeviceCaps(refDC, WinApi.HORZRES) / WinApi.GetDeviceCaps(refDC, WinApi.HORZSIZE)));
                int metafileHeigthInFullUnits = Convert.ToInt32(Math.Round(virtualHeigthInMMs * WinApi.GetDeviceCaps(refDC, WinApi.VERTRES) / WinApi.GetDeviceCaps(refDC, WinApi.VERTSIZE)));

                // The anisotropic mapping sets one logical unit per millimetre across those device
                // units. The negative viewport height, with the origin at the bottom, makes
                // logical y grow upward.
                WinApi.SetMapMode(refDC, mmAnisotropic);
                WinApi.SetWindowExtEx(refDC, Convert.ToInt32(Math.Round(virtualWidthInMMs)), Convert.ToInt32(Math.Round(virtualHeigthInMMs)), new Size[] { });
                WinApi.SetWindowOrgEx(refDC, 0, 0, new Point[] { });
                WinApi.SetViewportExtEx(refDC, metafileWidthInFullUnits, -metafileHeigthInFullUnits, new Size[] { });
                WinApi.SetViewportOrgEx(refDC, 0, metafileHeigthInFullUnits, new Point[] { });
                // PresentView paints the view for the document's own bounding rectangle into the
                // prepared context.
                MetafileUtils.PresentView(refDC, graphicalViewInterface, SchDocument.GetState_OwnBoundingRectangle());
            }
            finally
            {
                previewImage.FinalizeFullsizeDrawing();
            }
            return true;
        }
    }
}
