/*
 * Imports a parsed KiCad PCB document into a new PCB library document. Run creates the document,
 * saves it, registers it with the project when one exists, and resolves the library by its
 * destination path. It then brackets all edits between PCBServer PreProcess and PostProcess, where
 * it sets up layers and units, removes the library's current component and imports the document's
 * primitives. ImportPrimitive dispatches each primitive by type to the shared importers. Each
 * footprint becomes a new library component with a unique name, and its own primitives are
 * imported into it. AddPrimitiveToContainer accepts only component-body groups as containers.
 */
using DXP;
using KiCadLib.PCB;
using KiCadStringUtil;
using PCB;
using SDKImporter.Common;
using SDKImporter.LogReport;
using Point = System.Drawing.Point;

namespace SDKImporter.KiCad.PCB
{
    internal class PCBLibraryImporter : PCBDocumentImporter
    {
        #region Instance Constructors/Destructors

        public PCBLibraryImporter(Project project, PCBLibraryDocument libraryDocument, ImporterOptions options)
            : base(project, libraryDocument, options)
        {
        }

        #endregion

        #region Properties

        protected override string FileFormat => "PCB Binary Files";

        private IPCB_Library PcbLibrary { get; set; }

        /// <summary>
        /// The board is fetched from PcbLibrary on every access, so it is only usable once Run has
        /// assigned the library.
        /// </summary>
        protected override IPCB_Board MelnotroBoard => IPCB_LibraryHelper.GetState_Board(PcbLibrary);

        protected override string DocKind => "PCBLIB";

        #endregion

        #region Overrides

        public override void Run(IHandler_Status importStatus)
        {
            base.Run(importStatus);

            StartProgress(string.Format("Importing {0} ...", Document.SrcFileName));
            ILogSection logSectionMain = Document.AddLogSection(string.Format("Import Document - {0}", GetDestFileName(null)));

            DXP.GlobalVars.AnalyticsMonitor.TrackFeatureStart("Importers", "KiCAD.PCB.ImportDuration");

            // Records whether PreProcess has run, so that the error path calls PostProcess only to
            // close a bracket that was actually opened.
            bool preProcessStarted = false;

            try
            {
                IServerDocument serverDocument = CreateDocument(null);

                // The document is saved before the library is looked up through its destination
                // path, and it is saved again after PostProcess so that the imported content is
                // written.
                SaveDocument(serverDocument);
                serverDocument.GetFileName();

                if (Project.WSMProject != null)
                {
                    //add doc to project
                    Project.WSMProject.DM_AddSourceDocument(serverDocument.GetFileName());
                }

                PcbLibrary = IPCB_ServerInterfaceHelper.GetPCBLibraryByPath(GlobalVars.PCBServer, GetDestFileName(null));

                serverDocument.Focus();

                GlobalVars.PCBServer.PreProcess();
                preProcessStarted = true;

                SetupLayers();

                if (Options.InViewerMode)
                {
                    SetupLayerColors();
                }

                SetBoardDisplayUnits();

                // The library's current component, if there is one, is removed before any
                // footprint is added.
                IPCB_LibComponent oldReference = IPCB_LibraryHelper.GetState_CurrentComponent(PcbLibrary);

                if (oldReference != null)
                {
                    IPCB_LibraryHelper.RemoveComponent(PcbLibrary, ref oldReference);
                }

                ImportPrimitives(MelnotroBoard, Document.Container.Primitives, logSectionMain);

                PcbLibrary.RefreshView();

                GlobalVars.Client.ShowDocument(serverDocument);
                serverDocument.Focus();

                GlobalVars.PCBServer.PostProcess();
                preProcessStarted = false;

                SaveDocument(serverDocument);
                GlobalVars.Client.CloseDocument(serverDocument);

                StopProgress(string.Format("Imported {0}", Document.SrcFileName));
            }
            catch (ImporterException e)
            {
                string msg = string.Format("Document importing critical error\n File : {0}\n {1}", Document.SrcFileName, e.Message);
                LogSectionHelper.AddError(logSectionMain, msg);

                if (preProcessStarted)
                {
                    GlobalVars.PCBServer.PostProcess();
                }

                DXP.GlobalVars.AnalyticsMonitor.TrackFeatureCancel("Importers",
                "KiCAD.PCB.ImportDuration");

                DXP.GlobalVars.AnalyticsMonitor.TrackFeatureBoolean("Importers",
                    "KiCAD.PCB.Success", false);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A container qualifies only if it has no object id and its viewable id is a library
        /// component body, in which case it is treated as an IPCB_Group. Anything else throws
        /// KiCadException naming the container type.
        /// </summary>
        protected override void AddPrimitiveToContainer(IPCB_Primitive melnotroContainer, IPCB_Primitive melnotroPrimitive,
            PCBPrimitive kicadPrimitive)
        {
            if (IPCB_PrimitiveHelper.GetState_ObjectID(melnotroContainer) == TObjectId.eNoObject)
            {
                if (IPCB_PrimitiveHelper.GetState_ViewableObjectID(melnotroContainer) == TViewableObjectID.eViewableObject_LibraryComponentBody)
                {
                    ((IPCB_Group)melnotroContainer).AddPCBObject(melnotroPrimitive);
                    return;
                }
            }

            throw new KiCadException("Unknown container type: " + melnotroContainer.GetState_ObjectIDString());
        }

        /// <summary>
        /// Unsupported primitive types are logged as errors and counted as not imported. Every
        /// primitive, supported or not, also gets a success or failure event in the log.
        /// </summary>
        protected override bool ImportPrimitive(IPCB_Primitive pcbContainer, PCBPrimitive primitive, ILogSection logSection)
        {
            bool isImported = false;

            if (primitive is PCBComponent)
            {
                isImported = ImportComponent(pcbContainer, (PCBComponent)primitive, logSection);
            }
            else if (primitive is PCBLine)
            {
                isImported = ImportLine(pcbContainer, (PCBLine)primitive);
            }
            else if (primitive is PCBText)
            {
                isImported = ImportText(pcbContainer, (PCBText)primitive);
            }
            else if (primitive is PCBSymbolPad)
            {
                isImported = ImportPad(pcbContainer, (PCBSymbolPad)primitive, logSection);
            }
            else if (primitive is PCBGrPolygone)
            {
                isImported = ImportGraphicsPolygone(pcbContainer, (PCBGrPolygone) primitive);
            }
            else if (primitive is PCBRect)
            {
                isImported = ImportRect(pcbContainer, (PCBRect)primitive);
            }
            else if (primitive is PCBCircle)
            {
                isImported = ImportCircle(pcbContainer, (PCBCircle)primitive);
            }
            else
            {
                LogSectionHelper.AddError(logSection, "Import is not implemented for: " + primitive.GetType());
            }

            if (isImported)
            {
                LogSectionHelper.AddEvent(logSection, "{0} was successfully imported.", primitive);
            }
            else
            {
                LogSectionHelper.AddEvent(logSection, "{0} was not imported.", primitive);
            }

            return isImported;
        }

        private bool ImportComponent(IPCB_Primitive pcbContainer, PCBComponent footprint, ILogSection logSection)
        {
            IPCB_LibComponent component = IPCB_LibraryHelper.CreateNewComponent(PcbLibrary);
            string name, ns;

            StringUtils.SplitComponentName(footprint.Footprint, out ns, out name);
            // GetUniqueCompName keeps footprints that share a name from producing duplicate
            // components in the library.
            name = PcbLibrary.GetUniqueCompName(name);

            component.SetState_Pattern(name);

            ILogSection logSection2 = LogSectionHelper.AddSubSection(logSection, "{0} importing.", footprint);

            // The footprint's primitives go into the new component under their own log subsection,
            // and their combined result becomes this footprint's result.
            return ImportPrimitives(component, footprint.Primitives, logSection2);
        }
        #endregion
    }
}
