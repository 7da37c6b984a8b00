/*
 * Builds the two directions of a schematic hierarchy link: a new schematic sheet whose ports come
 * from a sheet symbol's entries, and a sheet symbol whose entries come from an existing sheet's
 * ports. Document creation runs in this order: pick the symbol, check the project for a duplicate,
 * create an SCH document, add one port per sheet entry, then add the document to the parent's
 * project. Symbol creation runs in this order: check for a reuse-block project, resolve or
 * interactively choose the source document, create the symbol, then copy release GUIDs, add one
 * entry per port and size it. PlaceSheetSymbolOnDocument is a separate later call that positions
 * the symbol and registers it in the target document. Workspace, project, view and server-document
 * handles are held in ComWrapperExt using-blocks scoped to the code that needs them.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Editor.InteractiveUtils;
using Rt_Schematic;
using RT_ClientServerInterface;
using RT_IntegratedLibrary;
using RT_SchDataModel;
using RT_Workspace;
using SCHInterfaces;
using Consts = Rt_Schematic.Consts;
using SCH_ObjectId = Rt_Schematic.TObjectId;

#endregion Using Directives
namespace Melnotro.Sch.Editor.ExternalDataAccess.HierarchyUtils
{
    /// <summary>
    /// Stateless: every member is static, and the only shared data are the message constants and
    /// the per-unit-system size tables at the end, which are indexed by casting TUnitSystem to int.
    /// </summary>
    public static class HierarchyCreator
    {
        /// <summary>
        /// Creates a new schematic sheet whose ports mirror the entries of a sheet symbol. It
        /// returns without doing anything when workspace is null or when the symbol choice yields
        /// nothing. It also returns early when the parent document's project already holds a
        /// document with the target file name, and in that case it opens and shows the existing
        /// document instead. If the created server document cannot be fetched, an error is shown.
        /// If that document exposes no schematic data, it is left empty and is not added to the
        /// project.
        /// </summary>
        public static void CreateDocumentFromSheetSymbolAndTryAddItToProject(ISchSheetSymbol sheetSymbol, ISchDocument document, IClient client, IWorkspace workspace)
        {
            if (workspace == null) return;

            if (sheetSymbol == null)
            {
                // With no symbol passed in, the user picks one on the given document; a cancelled
                // pick or a pick that is not a sheet symbol gives null and ends the call.
                sheetSymbol = SchDataModel.Instance.Helper.ChooseGrafObject(document as ISch_Document, SCH_ObjectId.eSheetSymbol, ChooseSheetSymbolMessage) as ISchSheetSymbol;
                if (sheetSymbol == null) return;
            }

            // Only the stem of the symbol's sheet file name text is kept and the .SchDoc extension
            // is forced, so the duplicate check, the rename and the project add all use this one
            // string.
            var documentToCreateFileName = PathHelper.GetFileNameWithoutExtension(sheetSymbol.GetState_SheetFileName().GetState_Text()) + ".SchDoc";

            // The parent document is looked up in the workspace by its server file name; when it
            // is not found or has no project, documentProject.Value is null and the duplicate
            // check is skipped.
            using (var documentFromDoc = new ComWrapperExt<IDocument>(workspace.DM_GetDocumentFromPath(document.ServerDocumentBasic().GetFileName()), workspace))
            using (var documentProject = new ComWrapperExt<IProject>(documentFromDoc.Value?.DM_Project(), documentFromDoc.Value))
            {
                // A match found by the duplicate check has already been opened and shown inside
                // that method, so returning here creates nothing new.
                if (documentProject.Value != null && DoesDmProjectContainThisDocumentAlready(documentProject.Value, documentToCreateFileName, client))
                {
                    return;
                }

                // The workspace creates a new document of kind SCH and returns its path, which is
                // then used to fetch the matching server document from the client.
                var createdDocumentPath = workspace.DM_CreateNewDocument("SCH");
                using (var createdDocument = new ComWrapperExt<IServerDocument>(client.GetDocumentByPath(createdDocumentPath), client, false))
                {
                    if (createdDocument.Value == null)
                    {
                        DXP.Utils.ShowError(FailedToCreateSchematicSheetMessage); return;
                    }

                    // The rename happens before ports are added and before the project add, which
                    // refers to the document by this same file name.
                    createdDocument.Value.SetFileName(documentToCreateFileName);

                    // Schematic data is reached only if the server document implements the
                    // schematic document interface; otherwise idata is null and nothing is filled
                    // or added.
                    var idata = (createdDocument.Value as ISCH_DocumentInterface)?.GetIData();

                    if (idata != null)
                    {
                        FillCreatedDocumentWithPorts(sheetSymbol, document, idata);
                        TryAddCreatedDocumentToProject(document, documentToCreateFileName, workspace);
                    }
                }
            }
        }

        /// <summary>
        /// Scans the project's logical documents for one whose file name matches
        /// case-insensitively, so "power.schdoc" matches "Power.SchDoc". On the first match, the
        /// document is opened by its kind and full path, shown, and the scan stops. It returns
        /// false when nothing matches, including for a project with no logical documents.
        /// </summary>
        private static bool DoesDmProjectContainThisDocumentAlready(IProject dmProject, string documentToCreateFileName, IClient client)
        {
            bool even = false;

            int logicalDocumentCount = dmProject.DM_LogicalDocumentCount();
            for (int i = 0; i < logicalDocumentCount; i++)
            {
                // Each logical document handle is wrapped inside the loop body, so its scope ends
                // before the next index is fetched.
                using (var dmDocument = new ComWrapperExt<IDocument>(dmProject.DM_LogicalDocuments(i), dmProject))
                {
                    if (string.Equals(dmDocument.Value.DM_FileName(), documentToCreateFileName, StringComparison.OrdinalIgnoreCase))
                    {
                        var kind = dmDocument.Value.DM_DocumentKind();
                        var path = dmDocument.Value.DM_FullPath();

                        using (var serverDocument = new ComWrapperExt<IServerDocument>(client.OpenDocument(kind, path), client, false))
                        {
                            client.ShowDocument(serverDocument.Value);
                        }

                        even = true;
                        break;
                    }
                }
            }

            return even;
        }

        /// <summary>
        /// Adds one port to createdDocument for each sheet entry directly contained in the symbol.
        /// It then shifts every spatial object except designators by a Y offset that grows with the
        /// number of ports on the side that has more of them.
        /// </summary>
        private static void FillCreatedDocumentWithPorts(ISchSheetSymbol sheetSymbol, ISchDocument document, ISchDocument createdDocument)
        {
            // Running per-side counts of registered ports; each is passed to the port creator as
            // the slot for the next port on that side.
            int indexLeft = 0;
            int indexRight = 0;

            // The unit system of the parent document, not that of the created document, selects
            // the gap used in the shift below.
            var unitSystem = document.GetState_UnitSystem();

            foreach (ISchSheetEntry sheetEntry in SchIterator
                .GetObjects<ISchSheetEntry>(sheetSymbol, TLookupDepth.eLookupChildrenOnly, SCH_ObjectId.eSheetEntry))
            {
                // A null port is skipped and does not advance either counter.
                var port = HierarchyObjectsCreator.CreatePortForSheetEntry(sheetEntry, false, indexLeft, indexRight, out var portorinetation, unitSystem);

                if (port != null)
                {
                    createdDocument.I_RegisterInDocument(port);

                    // A port on a side that is neither left nor right is still registered but
                    // advances neither counter.
                    if (portorinetation == TLeftRightSide.eLeft)
                    {
                        indexLeft++;
                    }
                    else if (portorinetation == TLeftRightSide.eRight)
                    {
                        indexRight++;
                    }
                }
            }

            // The object set is the spatial object set minus designators, so designators keep
            // their position.
            foreach (IGraphicalObject obj in SchIterator
                .GetObjects<IGraphicalObject>(createdDocument, TLookupDepth.eLookupChildrenOnly, SchDataConsts.SpatialObjectSet.CreateExcept(new TObjectSet(SCH_ObjectId.eDesignator))))
            {
                // The offset is (larger side count + 3) gaps: with 4 left and 2 right ports and
                // the table entry at index 0, it is (4 + 3) × 2000000 = 14000000. With no ports at
                // all, the offset is still 3 gaps.
                obj.MoveByXY(0, (Math.Max(indexLeft, indexRight) + 3) * DocumentsGapY[(int) unitSystem]);
            }

            // Invalidation and the zoom redraw are done once, after every object has moved.
            createdDocument.GraphicallyInvalidate();
            createdDocument.GetState_ViewNotifier().Notify_ZoomRedraw();
        }

        /// <summary>
        /// Adds the new file name to the parent document's project as a source document, but only
        /// when the parent has a project and that project is not an integrated one; otherwise the
        /// new sheet stays outside any project.
        /// </summary>
        private static void TryAddCreatedDocumentToProject(ISchDocument document, string createdDocumentFileName, IWorkspace workspace)
        {
            // Here the parent is looked up by its document name, whereas the duplicate check used
            // the server file name.
            using (var dmDocument = new ComWrapperExt<IDocument>(workspace.DM_GetDocumentFromPath(document.GetState_DocumentName()), workspace))
            using (var project = new ComWrapperExt<IProject>(dmDocument.Value?.DM_Project(), dmDocument.Value))
            {
                if (project.Value != null && project.Value.DM_ObjectKind() != TWorkspaceObjectId.eProject_Integrated)
                {
                    project.Value.DM_AddSourceDocument(createdDocumentFileName);
                }
            }
        }

        /// <summary>
        /// Builds a sheet symbol from the ports of another schematic sheet without placing it. It
        /// returns null when workspace is null, when the target document belongs to a reuse-block
        /// project, or when no valid source document is found. A null target document is allowed
        /// and falls back to imperial units and the default entry grid. Empty GUID arguments are
        /// filled from the source sheet's release data.
        /// </summary>
        public static ISchSheetSymbol CreateSheetSymbolFromDocument(ISchDocument docToPlaceSheetSymbolOn,
            string docToCreateSheetSymbolFromFilePath, bool interactiveCreate,
            TSheetSymbolType symbolType, bool reversePortConnections,
            string designItemId, string sourceLibraryName,
            string vaultGuid, string itemGuid, string revisionGuid,
            IClient client, IWorkspace workspace)
        {
            ISchSheetSymbol sheetSymbol = null;

            if (workspace == null) return sheetSymbol;


            if (docToPlaceSheetSymbolOn != null)
            {
                using (var docToPlaceSheetSymbolOnDm = new ComWrapperExt<IDocument>(workspace.DM_GetDocumentFromPath(docToPlaceSheetSymbolOn.GetState_DocumentName()), workspace))
                using (var project = new ComWrapperExt<IProject>(docToPlaceSheetSymbolOnDm.Value?.DM_Project(), docToPlaceSheetSymbolOnDm.Value))
                {
                    // For a reuse-block project the caller gets null, the same result as a failed
                    // document lookup.
                    if (project.Value != null && project.Value.DM_IsReuseBlock())
                    {
                        return null;
                    }
                }
            }

            // This call may open documents and, when interactiveCreate is set, ask the user to
            // choose one; it can also clear reversePortConnections through the ref argument.
            var docToCreateSheetSymbolFrom = GetDocumentToCreateSheetSymbolFrom(docToPlaceSheetSymbolOn,
                docToCreateSheetSymbolFromFilePath, interactiveCreate, symbolType, ref reversePortConnections,
                out var isValidDocument, out var docToCreateSheetSymbolFromKind, out var sheetFileName, out var entityName,
                client, workspace);

            if (isValidDocument)
            {
                // Without a target document, the grid size is the raw imperial default. With a
                // target, the unit system comes from the target, and the default for that unit is
                // rounded up to the target's grid.
                TUnitSystem unitSystem = TUnitSystem.eImperial;
                int sheetEntryGridSize = Consts.cDefaultSheetEntryGridSize[unitSystem];
                if (docToPlaceSheetSymbolOn != null)
                {
                    unitSystem = docToPlaceSheetSymbolOn.GetState_UnitSystem();
                    sheetEntryGridSize = docToPlaceSheetSymbolOn.GridCoordinateUp(Consts.cDefaultSheetEntryGridSize[unitSystem]);
                }

                // A null symbol from the creator means nothing is filled and null is returned.
                sheetSymbol = HierarchyObjectsCreator.CreateSheetSymbol(symbolType, sheetFileName, entityName, designItemId, sourceLibraryName, unitSystem);

                if (sheetSymbol != null)
                {
                    SetSheetSymbolsPropertiesAndFillItWithSheetEntries(sheetSymbol, docToPlaceSheetSymbolOn, docToCreateSheetSymbolFrom,
                        docToCreateSheetSymbolFromKind, vaultGuid, itemGuid, revisionGuid, reversePortConnections, sheetEntryGridSize, unitSystem);
                }
            }

            return sheetSymbol;
        }

        /// <summary>
        /// Interactive wrapper around the path-based lookup, which tries the given path first. In
        /// interactive mode, if that path gave no valid document, the user is asked for one. A
        /// standard symbol on a known target uses the document chooser, and a device sheet uses the
        /// device sheet browser. Any other combination keeps the failed result.
        /// </summary>
        private static ISchDocument GetDocumentToCreateSheetSymbolFrom(ISchDocument docToPlaceSheetSymbolOn,
                string docToCreateSheetSymbolFromFilePath, bool interactiveCreate, TSheetSymbolType symbolType, ref bool reversePortConnections,
                out bool isValidDocument, out string docToCreateSheetSymbolFromKind, out string sheetFileName, out string entityName,
                IClient client, IWorkspace workspace)
        {
            var docToCreateSheetSymbolFrom = GetDocumentToCreateSheetSymbolFrom(docToPlaceSheetSymbolOn, docToCreateSheetSymbolFromFilePath,
                symbolType, out isValidDocument, out docToCreateSheetSymbolFromKind, out sheetFileName, out entityName, client);

            if (interactiveCreate)
            {
                // Interactive creation always discards the caller's reverse flag, even when the
                // given path was valid.
                reversePortConnections = false;

                if (!isValidDocument)
                {
                    if (docToPlaceSheetSymbolOn != null && symbolType == TSheetSymbolType.eStandard)
                    {
                        TChooseDocumentMode chooseDocumentMode;

                        // The chooser offers free documents as well only when the target document
                        // is itself one of the workspace's free documents.
                        using (var freeDocumentProject = new ComWrapperExt<IProject>(workspace.DM_FreeDocumentsProject(), workspace, false))
                        using (var dmDocumentToPlaceSheetSymbolOn = new ComWrapperExt<IDocument>(freeDocumentProject.Value?.DM_GetDocumentFromPath(docToPlaceSheetSymbolOn.GetState_DocumentName()), freeDocumentProject.Value))
                        {
                            chooseDocumentMode = dmDocumentToPlaceSheetSymbolOn.Value != null ? TChooseDocumentMode.eChooseDocumentOrFreeDocuments : TChooseDocumentMode.eChooseDocument;
                        }

                        // The chooser is shown again until a valid document is chosen or it
                        // returns a null or empty path. Choosing the target sheet itself shows an
                        // error and repeats the prompt.
                        do
                        {
                            docToCreateSheetSymbolFromFilePath = SchDataModel.Instance.Helper.ChooseDocument("SCH",
                                docToPlaceSheetSymbolOn.GetState_DocumentName(), true, chooseDocumentMode, ChooseDocumentToPlaceMessage);

                            docToCreateSheetSymbolFrom = GetDocumentToCreateSheetSymbolFrom(docToPlaceSheetSymbolOn, docToCreateSheetSymbolFromFilePath,
                                symbolType, out isValidDocument, out docToCreateSheetSymbolFromKind, out sheetFileName, out entityName, client);

                            if (isValidDocument)
                            {
                                break;
                            }
                        }
                        while (!string.IsNullOrEmpty(docToCreateSheetSymbolFromFilePath));
                    }
                    else if (symbolType == TSheetSymbolType.eDeviceSheet)
                    {
                        var initialDirectory = string.Empty;

                        // If no device sheet manager is resolved, or browsing returns false, the
                        // earlier invalid result is returned unchanged.
                        var devSheetManager = IoCProvider.Resolve<IDeviceSheetManager>();

                        string docToCreateSheetSymbolFileName;

                        if (devSheetManager != null && devSheetManager.BrowseDeviceSheet(ref initialDirectory, out docToCreateSheetSymbolFileName))
                        {
                            // The path used here is the file name returned through the out
                            // argument.
                            docToCreateSheetSymbolFrom = GetDocumentToCreateSheetSymbolFrom(docToPlaceSheetSymbolOn, docToCreateSheetSymbolFileName,
                                symbolType, out isValidDocument, out docToCreateSheetSymbolFromKind, out sheetFileName, out entityName, client);
                        }
                    }
                }
            }

            return docToCreateSheetSymbolFrom;
        }

        /// <summary>
        /// Resolves a path to a schematic document's data plus the names the symbol needs. All out
        /// values start as null or false and are set only when the path names an open or openable
        /// schematic document other than the target itself. In that case, a device sheet keeps the
        /// unconverted name as sheetFileName, a standard sheet keeps only the file name part, and
        /// entityName is the file name without extension.
        /// </summary>
        private static ISchDocument GetDocumentToCreateSheetSymbolFrom(ISchDocument docToPlaceSheetSymbolOn,
            string docToCreateSheetSymbolFromFilePath, TSheetSymbolType symbolType,
            out bool isValidDocument, out string docToCreateSheetSymbolFromKind, out string sheetFileName, out string entityName,
            IClient client)
        {
            ISchDocument docToCreateSheetSymbolFrom = null;
            isValidDocument = false;
            docToCreateSheetSymbolFromKind = null;
            sheetFileName = null;
            entityName = null;

            // Device sheet names are converted to a full path before lookup; other symbol types
            // use the path as given.
            string docToCreateSheetSymbolFilePath = (symbolType == TSheetSymbolType.eDeviceSheet)
                ? RtSchematicExt.ConvertSheetFileNameToFullPath_DeviceSheet(docToCreateSheetSymbolFromFilePath)
                : docToCreateSheetSymbolFromFilePath;

            if (!string.IsNullOrEmpty(docToCreateSheetSymbolFilePath))
            {
                // An already open document is reused; only when none is open is the path opened,
                // using the kind derived from the path.
                IServerDocument serverDocumentToCreateSheetSymbolFrom = client.GetDocumentByPath(docToCreateSheetSymbolFilePath);

                if (serverDocumentToCreateSheetSymbolFrom == null)
                {
                    serverDocumentToCreateSheetSymbolFrom = client.OpenDocument(client.GetDocumentKindFromDocumentPath(docToCreateSheetSymbolFilePath),
                        docToCreateSheetSymbolFilePath);
                }

                if (serverDocumentToCreateSheetSymbolFrom != null)
                {
                    // Comparing by reference against the target's server document rejects placing
                    // a sheet's symbol on that same sheet; the error is shown and the result stays
                    // invalid.
                    if (docToPlaceSheetSymbolOn != null && ReferenceEquals(docToPlaceSheetSymbolOn.ServerDocument() as IServerDocument, serverDocumentToCreateSheetSymbolFrom))
                    {
                        DXP.Utils.ShowError(CannotAddSheetToItselfMessage);
                    }
                    else if (serverDocumentToCreateSheetSymbolFrom is ISCH_DocumentInterface sch_document)
                    {
                        docToCreateSheetSymbolFrom = sch_document.GetIData();
                        isValidDocument = true;
                        // A null kind becomes an empty string, so the later case-insensitive
                        // comparison with SCH can call Equals without a null check.
                        docToCreateSheetSymbolFromKind = serverDocumentToCreateSheetSymbolFrom.GetKind() ?? string.Empty;
                        sheetFileName = symbolType == TSheetSymbolType.eDeviceSheet
                            ? docToCreateSheetSymbolFromFilePath
                            : PathHelper.GetFileName(docToCreateSheetSymbolFilePath);
                        entityName = PathHelper.GetFileNameWithoutExtension(docToCreateSheetSymbolFilePath);
                    }

                    // The server document reference is released once schematic data has been taken
                    // from it, in both the accepted and the rejected branch.
                    ComObjectReleaser.ReleaseComObject(serverDocumentToCreateSheetSymbolFrom);
                }
            }

            return docToCreateSheetSymbolFrom;
        }

        /// <summary>
        /// Copies release GUIDs, adds one sheet entry per port of the source document, then sizes
        /// the symbol. GUIDs given by the caller take precedence, and only empty ones are taken
        /// from the source when it is a sheet. All three are written to the symbol even if they are
        /// still empty.
        /// </summary>
        private static void SetSheetSymbolsPropertiesAndFillItWithSheetEntries(ISchSheetSymbol sheetSymbol,
            ISchDocument docToPlaceSheetSymbolOn, ISchDocument docToCreateSheetSymbolFrom,
            string docToCreateSheetSymbolFromKind,
            string vaultGuid, string itemGuid, string revisionGuid, bool reversePortConnections,
            int sheetEntryGridSize, TUnitSystem unitSystem)
        {
            if (docToCreateSheetSymbolFrom is ISheet sheet)
            {
                if (string.IsNullOrEmpty(vaultGuid))
                {
                    vaultGuid = sheet.GetState_ReleaseVaultGUID();
                }
                if (string.IsNullOrEmpty(itemGuid))
                {
                    itemGuid = sheet.GetState_ReleaseItemGUID();
                }
                if (string.IsNullOrEmpty(revisionGuid))
                {
                    revisionGuid = sheet.GetState_ItemRevisionGUID();
                }

                sheetSymbol.SetState_VaultGUID(vaultGuid);
                sheetSymbol.SetState_ItemGUID(itemGuid);
                sheetSymbol.SetState_RevisionGUID(revisionGuid);
            }

            // Running per-side entry counts; each new entry is created with the current counts,
            // which give its slot on its side.
            int portsPositionLeftY = 0;
            int portsPositionRightY = 0;

            // Only a source of kind SCH contributes entries; for any other kind the symbol is only
            // sized.
            if (docToCreateSheetSymbolFrom != null && docToCreateSheetSymbolFromKind.Equals("SCH", StringComparison.OrdinalIgnoreCase))
            {
                foreach (ISchPort port in SchIterator.GetObjects<ISchPort>(docToCreateSheetSymbolFrom))
                {
                    var sheetEntry = HierarchyObjectsCreator.CreateSheetEntryForPort(port, reversePortConnections,
                        sheetEntryGridSize, portsPositionLeftY, portsPositionRightY, unitSystem);

                    if (sheetEntry != null)
                    {
                        sheetSymbol.AddContainedObject(sheetEntry);

                        // Any side other than left counts as right here, unlike the port loop in
                        // FillCreatedDocumentWithPorts, which ignores other sides.
                        if (sheetEntry.GetState_Side() == TLeftRightSide.eLeft)
                        {
                            portsPositionLeftY++;
                        }
                        else
                        {
                            portsPositionRightY++;
                        }
                    }
                }
            }

            // Width starts from the width needed to fit the entries on the target document.
            var x = sheetSymbol.CalculateWidthToFit(docToPlaceSheetSymbolOn);

            // The width is raised to at least the per-unit minimum from SheetSymbolsSizeX before
            // grid rounding, so the rounded value never falls below that minimum.
            if (x < SheetSymbolsSizeX[(int) unitSystem])
            {
                x = SheetSymbolsSizeX[(int)unitSystem];
            }

            if (docToPlaceSheetSymbolOn != null)
            {
                x = docToPlaceSheetSymbolOn.GridCoordinateUp(x);
            }

            sheetSymbol.SetState_XSize(x);

            // The height needs one grid row per entry on the busier side plus one: 5 left and 2
            // right entries with grid g give (5 + 1) × g = 6g. The existing height is only ever
            // increased, never reduced.
            var y = (Math.Max(portsPositionLeftY, portsPositionRightY) + 1) * sheetEntryGridSize;

            if (y > sheetSymbol.GetState_YSize())
            {
                sheetSymbol.SetState_YSize(y);
            }

            sheetSymbol.SetState_xSizeySize();
        }

        /// <summary>
        /// Non-interactive entry point driven by a string parameter map. SourceSheetID takes
        /// precedence over DocumentPath, and if both are absent the path is empty, which yields no
        /// valid document and a null result. Reverse is true only for the text True in any letter
        /// case, an absent SymbolType means a standard symbol, and the three GUIDs are passed empty
        /// so they are taken from the source sheet.
        /// </summary>
        public static ISchSheetSymbol CreateSheetSymbolFromDocument(ISchDocument docToPlaceSheetSymbolOn,
            Dictionary<string, string> parameters, IClient client, IWorkspace workspace)
        {
            if (!parameters.TryGetValue("SourceSheetID", out var docToCreateSheetSymbolFromFilePath))
            {
                if (!parameters.TryGetValue("DocumentPath", out docToCreateSheetSymbolFromFilePath))
                    docToCreateSheetSymbolFromFilePath = string.Empty;
            }

            TSheetSymbolType symbolType;

            if (parameters.TryGetValue("SymbolType", out var s))
            {
                symbolType = s.GetSheetSymbolTypeFromString();
            }
            else
            {
                symbolType = TSheetSymbolType.eStandard;
            }

            bool reversePortConnections;

            if (parameters.TryGetValue("Reverse", out s))
            {
                reversePortConnections = "True".Equals(s, StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                reversePortConnections = false;
            }

            if (!parameters.TryGetValue("DesignItemID", out var designItemId))
            {
                designItemId = string.Empty;
            }

            if (!parameters.TryGetValue("SourceLibraryName", out var sourceLibraryName))
            {
                sourceLibraryName = string.Empty;
            }

            return CreateSheetSymbolFromDocument(docToPlaceSheetSymbolOn, docToCreateSheetSymbolFromFilePath, false, symbolType, reversePortConnections,
                designItemId, sourceLibraryName, string.Empty, string.Empty, string.Empty, client, workspace);
        }

        /// <summary>
        /// Positions the symbol and registers it in the target document, returning what
        /// DefineSheetSymbolPosition reported. The target document must be non-null whenever
        /// sheetSymbol is non-null, because its server document is read unconditionally. A null
        /// symbol returns false without touching the document.
        /// </summary>
        public static bool PlaceSheetSymbolOnDocument(ISchSheetSymbol sheetSymbol, ISchDocument docToPlaceSheetSymbolOn, bool interactivePlace,
            int locationX, int locationY)
        {
            bool even = false;

            if (sheetSymbol != null)
            {
                even = DefineSheetSymbolPosition(sheetSymbol, docToPlaceSheetSymbolOn, interactivePlace, locationX, locationY);

                ISCH_DocumentInterface dServerDocument = docToPlaceSheetSymbolOn.ServerDocument();
                // The view, object editor and current graphical object editor are fetched through
                // the same chain from the target's first graphical view that
                // DefineSheetSymbolPosition uses.
                using (var view = new ComWrapperExt<ISCH_GraphicalViewInterface>(dServerDocument.GetFirstGraphicalView(), dServerDocument, false))
                using (var objectEditor = new ComWrapperExt<IObjectGraphicalEditor>(view.Value.ObjectEditor(), view.Value, false))
                using (var objectGraphicalEditor = new ComWrapperExt<IEditor_GraphicalObject>(objectEditor.Value.CurrentObjectEditor(), objectEditor.Value, false))
                {
                    // While the current editor's placement result is OK, registration is deferred
                    // to the end of the interactive session through the finish callback. Otherwise
                    // the symbol is registered at once, but only if positioning succeeded.
                    if (objectGraphicalEditor.Value != null && objectGraphicalEditor.Value.GetPlacementResult() == TPlacementResult.eResult_Ok)
                    {
                        objectEditor.Value.RegisterCallback(
                            TInteractiveEvent.eInteractive_Finish,
                            new InteractiveEventActions(
                                () =>
                                {
                                    docToPlaceSheetSymbolOn.I_RegisterInDocument(sheetSymbol);

                                    sheetSymbol.GraphicallyInvalidate();
                                },
                                () => { }));
                    }
                    else if (even)
                    {
                        docToPlaceSheetSymbolOn.I_RegisterInDocument(sheetSymbol);

                        sheetSymbol.GraphicallyInvalidate();
                    }
                }
            }

            return even;
        }

        /// <summary>
        /// In interactive mode, the symbol is moved to the cursor, a placement process is started
        /// and the user edits its location. The result is the value returned by EditLocation, and
        /// FinalizePlacementProcess runs either immediately or when the interaction finishes.
        /// Non-interactive mode moves the symbol to the given coordinates and always returns true.
        /// Interactive mode with no target document returns false.
        /// </summary>
        private static bool DefineSheetSymbolPosition(ISchSheetSymbol sheetSymbol, ISchDocument docToPlaceSheetSymbolOn, bool interactivePlace,
            int locationX, int locationY)
        {
            bool rez = false;

            if (interactivePlace)
            {
                if (docToPlaceSheetSymbolOn != null)
                {
                    var serverDoc = docToPlaceSheetSymbolOn.ServerDocument();

                    using (var view = new ComWrapperExt<ISCH_GraphicalViewInterface>(serverDoc.GetFirstGraphicalView(), serverDoc, false))
                    {
                        // The logical cursor is refreshed first so the symbol starts at the
                        // current pointer position.
                        view.Value.UpdateLogicalCursorPosition();

                        sheetSymbol.MoveToXY(view.Value.GetState_CursorX(), view.Value.GetState_CursorY());

                        // The placement process must be started before EditLocation, and each
                        // branch below closes it with FinalizePlacementProcess.
                        docToPlaceSheetSymbolOn.InitiatePlacementProcess(sheetSymbol);

                        using (var objectEditor = new ComWrapperExt<IObjectGraphicalEditor>(view.Value.ObjectEditor(), view.Value, false))
                        {
                            rez = objectEditor.Value.EditLocation(sheetSymbol, view.Value, false);

                            using (var objectGraphicalEditor = new ComWrapperExt<IEditor_GraphicalObject>(objectEditor.Value.CurrentObjectEditor(), objectEditor.Value, false))
                            {
                                if (objectGraphicalEditor.Value != null && objectGraphicalEditor.Value.GetPlacementResult() == TPlacementResult.eResult_Ok)
                                {
                                    objectEditor.Value.RegisterCallback(
                                        TInteractiveEvent.eInteractive_Finish,
                                        new InteractiveEventActions(
                                            () =>
                                            {
                                                docToPlaceSheetSymbolOn.FinalizePlacementProcess(sheetSymbol);
                                            }));
                                }
                                else
                                {
                                    docToPlaceSheetSymbolOn.FinalizePlacementProcess(sheetSymbol);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // The given coordinates are used as they are, with no grid rounding.
                sheetSymbol.MoveToXY(locationX, locationY);
                rez = true;
            }

            return rez;
        }

        #region Constants

        /// <summary>
        /// User-facing texts for the chooser prompts and error dialogs.
        /// </summary>
        private const string ChooseSheetSymbolMessage = "Choose sheet symbol...";
        private const string FailedToCreateSchematicSheetMessage = "Failed to create Schematic Sheet";
        private const string ChooseDocumentToPlaceMessage = "Choose Document to Place";
        private const string CannotAddSheetToItselfMessage = "Cannot add sheet to itself.";

        /// <summary>
        /// Both tables are indexed by casting TUnitSystem to int, so the order of their entries
        /// must match that enum's order.
        /// </summary>
        private static readonly int[] DocumentsGapY = new int[] {2000000, 1968504}; // imperial, metric
        private static readonly int[] SheetSymbolsSizeX = new int[] { 15000000, 15748031 }; // imperial, metric

        #endregion Constants
    }
}
