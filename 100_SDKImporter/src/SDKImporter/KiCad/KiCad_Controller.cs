/*
 * Imports KiCad design files through a wizard-driven importer: it turns selected file paths into
 * documents inside a shared project, builds a loader for each one, and runs the loaders in a fixed
 * order. The controller sorts files by extension, in both lower and mixed case, into project,
 * schematic, symbol-library, board and footprint documents. A project file also pulls in the
 * schematic, cache library and board beside it. Once loading is done, root schematics and cache
 * libraries are linked to their owners. The loaded project is handed to the project manager for
 * import. User options and the board layer map are read from and written to the stored
 * preferences.
 */
using Melnotro.Controls;
using DevExpress.XtraEditors;
using DXP;
using KiCadLib;
using KiCadLib.PCB;
using KiCadLib.SCH;
using PCB;
using SDKImporter.Common;
using SDKImporter.KiCad.SCH;
using SDKImporter.LogReport;
using SDKImporter.Preferences;
using SDKImporter.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SDKImporter.KiCad
{
    /// <summary>
    /// Importer for KiCad files. Every document it creates goes into the single Project owned by
    /// the project manager, so repeated LoadDocuments calls add to the same project until
    /// ClearLoaded is called.
    /// </summary>
    public class ImporterController_KiCad : ImporterController
    {
        /// <summary>
        /// Created once in the constructor from the caller's options. It holds the Project that
        /// every loaded document joins, and it runs the final import.
        /// </summary>
        private readonly ProjectManager projectManager;

        public const string SourceFileExtBoard = "kicad_pcb";
        public const string SourceFileExtSchLibraryV5 = "lib";
        /// <summary>
        /// The "kicadv5_" variants are accepted as V5 schematics and libraries in CreateDocument,
        /// FindDocument and CanImportFile_Impl, but no DocKind is registered for them.
        /// </summary>
        public const string SourceFileExtSchLibraryV5Ex = "kicadv5_lib";
        public const string SourceFileExtSchLibraryV6 = "kicad_sym";
        /// <summary>
        /// Put between a schematic's base name and the library extension to form the cache library
        /// path, for example "board" becomes "board-cache.lib". The cache-index step in
        /// LoadDocuments also splits library names on it.
        /// </summary>
        public const string SourceFileSuffixSchLibrary = "-cache";
        public const string SourceFileExtSchematicsV5 = "sch";
        public const string SourceFileExtSchematicsV5Ex = "kicadv5_sch";
        public const string SourceFileExtSchematicsV6 = "kicad_sch";
        public const string SourceFileExtProjectFileV5 = "pro";
        public const string SourceFileExtProjectFileV6 = "kicad_pro";
        public const string SourceFileExtPcbLibrary = "kicad_mod";
        /// <summary>
        /// Not referenced in this class. Footprint files are grouped by the folder that holds them,
        /// whatever that folder is called.
        /// </summary>
        public const string SourceFileExtPcbLibraryFolder = "pretty";

        /// <summary>
        /// Exposed as object, so callers must cast to reach the manager's members.
        /// </summary>
        public object ProjectManager
        {
            get { return projectManager; }
        }

        public ImporterController_KiCad(ImporterOptions importerOptions)
        {
            // Registers one dialog file-filter entry per main KiCad format. Footprint files and
            // the "kicadv5_" variants have no entry here, although CanImportFile_Impl still
            // accepts them.
            DocKinds.Add(new DocKindData("KICAD_File", "KiCad " + SourceFileExtProjectFileV5 + " Files (*." + SourceFileExtProjectFileV5 + ")", SourceFileExtProjectFileV5));
            DocKinds.Add(new DocKindData("KICAD_File_V6", "KiCad " + SourceFileExtProjectFileV6 + " Files (*." + SourceFileExtProjectFileV6 + ")", SourceFileExtProjectFileV6));
            DocKinds.Add(new DocKindData("KICAD_SCH", "KiCad " + SourceFileExtSchematicsV5 + " Files (*." + SourceFileExtSchematicsV5 + ")", SourceFileExtSchematicsV5));
            DocKinds.Add(new DocKindData("KICAD_SCH_V6", "KiCad " + SourceFileExtSchematicsV6 + " Files (*." + SourceFileExtSchematicsV6 + ")", SourceFileExtSchematicsV6));
            DocKinds.Add(new DocKindData("KICAD_LIB", "KiCad " + SourceFileExtSchLibraryV5 + " Files (*." + SourceFileExtSchLibraryV5 + ")", SourceFileExtSchLibraryV5));
            DocKinds.Add(new DocKindData("KICAD_LIB_V6", "KiCad " + SourceFileExtSchLibraryV6 + " Files (*." + SourceFileExtSchLibraryV6 + ")", SourceFileExtSchLibraryV6));
            DocKinds.Add(new DocKindData("KICAD_PCB", "KiCad " + SourceFileExtBoard + " Files (*." + SourceFileExtBoard + ")", SourceFileExtBoard));

            // The options must already be loaded, because CreateDocument passes their ReportOption
            // to every document it builds.
            this.projectManager = new ProjectManager(importerOptions);
        }

        /// <summary>
        /// Builds the wizard, applies the file filter, picks a font, and selects the UI theme
        /// before skinning the form.
        /// </summary>
        protected override XtraForm CreateDialog(bool showIntro)
        {
            var form = new ImporterWizardForm_KiCad(this);
            form.InitWizardController(showIntro);

            form.FileFilter = Get_FileFilter();
            // When the system menu font is Segoe UI, the form uses the same family at 8 points.
            // Otherwise it keeps its default font.
            if (SystemFonts.MenuFont.FontFamily.Name == "Segoe UI")
            {
                form.Font = new Font(SystemFonts.MenuFont.FontFamily, 8f);
            }

            DevExpress.Skins.SkinManager.EnableFormSkins();

            // The current host theme is used when a client exists and reports one. Otherwise the
            // fixed dark-gray theme name is used. Style must be initialised before ApplySkin
            // below.
            var client = DXP.GlobalVars.Client;
            if (client != null)
            {
                var ithemeManager = client as IUIThemeManager;

                IUITheme iUITheme = IUIThemeManagerHelper.CurrentUITheme((object)ithemeManager);
                if (iUITheme != null)
                {
                    Style.Init(iUITheme.GetHRID(), iUITheme.GetAttributeDictionary());
                }
                else
                {
                    Style.Init("Melnotro Dark Gray");
                }
            }
            else
            {
                Style.Init("Melnotro Dark Gray");
            }

            Style.ApplySkin(form);

            return form;
        }

        /// <summary>
        /// Gets the text after the last dot, for example ".kicad_pcb" gives "kicad_pcb". It returns
        /// an empty string for null or empty input, for text with no dot, and for text ending in a
        /// dot. An empty result matches none of the extension constants.
        /// </summary>
        private string RemoveDot(string extension)
        {
            if (string.IsNullOrEmpty(extension))
                return string.Empty;

            int dotIndex = extension.LastIndexOf('.');
            if (dotIndex != -1 && ((dotIndex + 1) < extension.Length))
            {
                return extension.Substring(dotIndex + 1);
            }

            return string.Empty;
        }

        /// <summary>
        /// Makes a new document object whose type is chosen by the file extension, compared
        /// case-insensitively through StrUtils.SameText. It returns null when the file is missing,
        /// and LoadDocuments reports that case as a warning. An extension that is not handled
        /// throws a KiCadException.
        /// </summary>
        private Document CreateDocument(Project project, string fileName)
        {
            if (!File.Exists(fileName))
            {
                return null;
            }

            var fileExtension = RemoveDot(Path.GetExtension(fileName));

            Document document;
            if (StrUtils.SameText(fileExtension, SourceFileExtProjectFileV5))
            {
                document = new KiCadLib.SCH.ProV5Document(project, fileName, projectManager.Options.ReportOption);
                return document;
            }
            else if (StrUtils.SameText(fileExtension, SourceFileExtProjectFileV6))
            {
                document = new KiCadLib.SCH.ProV6Document(project, fileName, projectManager.Options.ReportOption);
                return document;
            }
            else if (StrUtils.SameText(fileExtension, SourceFileExtSchematicsV5) || StrUtils.SameText(fileExtension, SourceFileExtSchematicsV5Ex))
            {
                document = new KiCadLib.SCH.SchV5Document(project, fileName, projectManager.Options.ReportOption);
                return document;
            }
            else if (StrUtils.SameText(fileExtension, SourceFileExtSchematicsV6))
            {
                document = new KiCadLib.SCH.SchV6Document(project, fileName, projectManager.Options.ReportOption);
                return document;
            }
            else if (StrUtils.SameText(fileExtension, SourceFileExtSchLibraryV5) || StrUtils.SameText(fileExtension, SourceFileExtSchLibraryV5Ex))
            {
                document = new KiCadLib.SCH.SchLibV5Document(project, fileName, projectManager.Options.ReportOption);
                return document;
            }
            else if (StrUtils.SameText(fileExtension, SourceFileExtSchLibraryV6))
            {
                document = new KiCadLib.SCH.SchLibV6Document(project, fileName, projectManager.Options.ReportOption);
                return document;
            }
            else if (StrUtils.SameText(fileExtension, SourceFileExtBoard))
            {
                document = new KiCadLib.PCB.PCBBoard(project, fileName, projectManager.Options.ReportOption);
                return document;
            }
            else if (StrUtils.SameText(fileExtension, SourceFileExtPcbLibrary))
            {
                // Footprint files are gathered per folder. The first .kicad_mod file in a folder
                // creates one PCBLibraryDocument keyed by the folder path. Later files reuse that
                // document from the project and only add their own module entry.
                var folder = Path.GetDirectoryName(fileName);
                document = project.FindDocumentByPath(folder);
                if (document == null)
                {
                    document = new KiCadLib.PCB.PCBLibraryDocument(project, folder, projectManager.Options.ReportOption);
                }

                // Registers the footprint under its file name without the extension, for example
                // "R_0603.kicad_mod" becomes "R_0603".
                var PcbLibDoc = document as PCBLibraryDocument;
                if (PcbLibDoc != null)
                {
                    PcbLibDoc.ModuleList.Add(Path.GetFileNameWithoutExtension(fileName), fileName);
                }
                return document;
            }

            throw new KiCadException(string.Format("Unknown document extension: '{0}'.", fileExtension));
        }

        /// <summary>
        /// Looks up a document that is already in the project, matching main documents by their
        /// full file path. It returns null when the file is missing or the extension is unknown.
        /// That null lets LoadDocuments go on to CreateDocument, which then raises the
        /// unknown-extension error.
        /// </summary>
        private Document FindDocument(Project project, string fileName)
        {
            if (!File.Exists(fileName))
            {
                return null;
            }

            var fileExtension = RemoveDot(Path.GetExtension(fileName));
            Document document = null;
            if (StrUtils.SameText(fileExtension, SourceFileExtProjectFileV5) ||
                StrUtils.SameText(fileExtension, SourceFileExtProjectFileV6) ||
                StrUtils.SameText(fileExtension, SourceFileExtSchematicsV5) ||
                StrUtils.SameText(fileExtension, SourceFileExtSchematicsV5Ex) ||
                StrUtils.SameText(fileExtension, SourceFileExtSchematicsV6) ||
                StrUtils.SameText(fileExtension, SourceFileExtSchLibraryV5) ||
                StrUtils.SameText(fileExtension, SourceFileExtSchLibraryV5Ex) ||
                StrUtils.SameText(fileExtension, SourceFileExtSchLibraryV6) ||
                StrUtils.SameText(fileExtension, SourceFileExtBoard))
            {
                document = project.FindDocumentByPath(fileName);
            }
            else if (StrUtils.SameText(fileExtension, SourceFileExtPcbLibrary))
            {
                // A footprint's library is found by its folder path. If the library already
                // exists, the footprint is added to it here as a side effect. So a second file
                // from the same folder is recorded without getting a new document or loader.
                var folder = Path.GetDirectoryName(fileName);
                document = project.FindDocumentByPath(folder);
                if (document != null)
                {
                    PCBLibraryDocument PcbLibDoc = document as PCBLibraryDocument;
                    if (PcbLibDoc != null)
                    {
                        PcbLibDoc.ModuleList.Add(Path.GetFileNameWithoutExtension(fileName), fileName);
                    }
                }
            }

            return document;
        }

        /// <summary>
        /// Maps each document type to its loader with a chain of type tests. Both project versions
        /// share ProjectLoader, which the first loading phase in LoadDocuments selects by type.
        /// </summary>
        private DocumentLoader CreateDocumentLoader(Document document)
        {
            var board = document as PCBBoard;
            if (board != null)
            {
                return new SDKImporter.KiCad.PCB.BoardLoader(board);
            }

            var proV5Doc = document as ProV5Document;
            if (proV5Doc != null)
            {
                return new SDKImporter.KiCad.SCH.ProjectLoader(proV5Doc);
            }

            var proV6Doc = document as ProV6Document;
            if (proV6Doc != null)
            {
                return new SDKImporter.KiCad.SCH.ProjectLoader(proV6Doc);
            }

            var schDocV5 = document as SchV5Document;
            if (schDocV5 != null)
            {
                return new SDKImporter.KiCad.SCH.SchematicsV5Loader(schDocV5);
            }

            var schDocV6 = document as SchV6Document;
            if (schDocV6 != null)
            {
                return new SDKImporter.KiCad.SCH.SchematicsV6Loader(schDocV6);
            }

            var schLibDocV5 = document as SchLibV5Document;
            if (schLibDocV5 != null)
            {
                return new SDKImporter.KiCad.SCH.SymbolLibraryV5Loader(schLibDocV5);
            }

            var schLibDocV6 = document as SchLibV6Document;
            if (schLibDocV6 != null)
            {
                return new SDKImporter.KiCad.SCH.SymbolLibraryV6Loader(schLibDocV6);
            }

            var pcbLibDoc = document as PCBLibraryDocument;
            if (pcbLibDoc != null)
            {
                return new SDKImporter.KiCad.PCB.PCBLibraryLoader(pcbLibDoc);
            }

            throw new KiCadException(string.Format("Unknown document type: {0}.", document.GetType()));
        }

        /// <summary>
        /// Runs one loader and reports its progress on buildStatus. It returns the loader's success
        /// flag, and exceptions from LoadFromFile propagate.
        /// </summary>
        private bool LoadDocument(DocumentLoader loader, IHandler_Status buildStatus)
        {
            Handler_StatusHelper.Set_StatusText1Safe(buildStatus, String.Format("Analysis {0} ...", loader.Document.SrcFileName));
            // Starts a 0 to 100 scale on buildStatus for this one document. The holder then turns
            // the loader's progress events into percent increments.
            var holder = new StatusHolder(buildStatus);
            loader.OnProgress += holder.ProgressHandler;
            try
            {
                var res = loader.LoadFromFile();

                Handler_StatusHelper.Set_StatusText1Safe(buildStatus, String.Format("Analyzed {0}", loader.Document.SrcFileName));
                return res;
            }
            finally
            {
                // Runs on success and on exception, so the build status bar is always closed for
                // this document.
                Handler_StatusHelper.PercentEndSafe(buildStatus);
            }
        }

        /// <summary>
        /// Returns the document's DstFileName, adding "(n)" until no document of the same type in
        /// the project has that name. For example, with "board" and "board(1)" already present it
        /// returns "board(2)". A document of another type with the same name does not count. It
        /// returns an empty string if the project or document is null.
        /// </summary>
        private string GetDocumentUniqueName(Project project, Document document)
        {
            if (project == null || document == null)
            {
                return String.Empty;
            }

            var name = document.DstFileName;
            int uniqueIndex = 0;

            while (project.FindDocument(name, document.GetType()) != null)
            {
                ++uniqueIndex;
                name = String.Format("{0}({1})", document.DstFileName, uniqueIndex);
            }

            return name;
        }

        /// <summary>
        /// Works in two passes. The first pass creates documents and loaders for every path,
        /// including the companion files. The second pass runs the loaders grouped by type, so that
        /// project, schematic and library documents are already loaded when later links between
        /// them are made.
        /// </summary>
        public override void LoadDocuments(List<string> fileNames, IHandler_Status fullLoadStatus, IHandler_Status loadStatus, IHandler_Status buildStatus)
        {
            Handler_StatusHelper.PercentClearSafe(fullLoadStatus);
            Handler_StatusHelper.PercentClearSafe(loadStatus);
            Handler_StatusHelper.PercentClearSafe(buildStatus);

            Handler_StatusHelper.Set_StatusText1Safe(fullLoadStatus, "Full loading progress :");
            // Each selected file is counted twice, once when its document is created and once when
            // a loader runs. Companion documents add loader steps without adding to this total.
            Handler_StatusHelper.PercentBeginSafe(fullLoadStatus, fileNames.Count * 2);

            var loaders = new List<DocumentLoader>();

            foreach (var fileName in fileNames)
            {
                var project = projectManager.Project;
                // The project takes its name from the first file processed, for example "amp.pro"
                // gives "amp". Later files keep that name.
                if (project.Name == null)
                {
                    project.Name = Path.GetFileNameWithoutExtension(fileName);
                }

                // Files whose document is already in the project are skipped with no loader and no
                // progress step. For footprints, FindDocument has already added the module to the
                // library.
                if (FindDocument(project, fileName) == null)
                {
                    var document = CreateDocument(project, fileName);
                    if (document == null)
                    {
                        DXP.Utils.ShowWarning(string.Format("Can't import '{0}': the file doesn't exist.", fileName), Get_Name());
                        continue;
                    }
                    // Names are made unique before AddDocument, so later FindDocument lookups by
                    // name and type find exactly one document.
                    document.DstFileName = GetDocumentUniqueName(project, document);
                    project.AddDocument(document);

                    var loader = CreateDocumentLoader(document);
                    loaders.Add(loader);

                    if (document is ProV5Document)
                    {
                        // For a V5 project such as "C:\p\amp.pro", the companions are
                        // "C:\p\amp.sch", "C:\p\amp-cache.lib" and "C:\p\amp.kicad_pcb". Each one
                        // is added only if the file exists, because CreateDocument returns null
                        // otherwise.
                        var schDoc = CreateDocument(project, Path.ChangeExtension(fileName, SourceFileExtSchematicsV5));
                        if (schDoc != null)
                        {
                            schDoc.DstFileName = GetDocumentUniqueName(project, schDoc);
                            project.AddDocument(schDoc);
                            var schDocLoader = CreateDocumentLoader(schDoc);
                            loaders.Add(schDocLoader);
                        }

                        var schLibDoc = CreateDocument(project, Path.GetDirectoryName(fileName) + @"\" + Path.GetFileNameWithoutExtension(fileName) + SourceFileSuffixSchLibrary + "." + SourceFileExtSchLibraryV5);
                        if (schLibDoc != null)
                        {
                            schLibDoc.DstFileName = GetDocumentUniqueName(project, schLibDoc);
                            project.AddDocument(schLibDoc);
                            var schLibDocLoader = CreateDocumentLoader(schLibDoc);
                            loaders.Add(schLibDocLoader);
                        }

                        var pcbDoc = CreateDocument(project, Path.ChangeExtension(fileName, SourceFileExtBoard));
                        if (pcbDoc != null)
                        {
                            pcbDoc.DstFileName = GetDocumentUniqueName(project, pcbDoc);
                            project.AddDocument(pcbDoc);
                            var pcbDocLoader = CreateDocumentLoader(pcbDoc);
                            loaders.Add(pcbDocLoader);
                        }
                    }
                    else if (document is ProV6Document)
                    {
                        // A V6 project pulls in its schematic and board. It has no cache library
                        // companion.
                        var schDoc = CreateDocument(project, Path.ChangeExtension(fileName, SourceFileExtSchematicsV6));
                        if (schDoc != null)
                        {
                            schDoc.DstFileName = GetDocumentUniqueName(project, schDoc);
                            project.AddDocument(schDoc);
                            var schDocLoader = CreateDocumentLoader(schDoc);
                            loaders.Add(schDocLoader);
                        }

                        var pcbDoc = CreateDocument(project, Path.ChangeExtension(fileName, SourceFileExtBoard));
                        if (pcbDoc != null)
                        {
                            pcbDoc.DstFileName = GetDocumentUniqueName(project, pcbDoc);
                            project.AddDocument(pcbDoc);
                            var pcbDocLoader = CreateDocumentLoader(pcbDoc);
                            loaders.Add(pcbDocLoader);
                        }
                    }
                    else if (document is SchV5Document)
                    {
                        // A stand-alone V5 schematic looks for its cache library first with the
                        // ".lib" extension and then with ".kicadv5_lib".
                        var schLibDoc = CreateDocument(project, Path.GetDirectoryName(fileName) + @"\" + Path.GetFileNameWithoutExtension(fileName) + SourceFileSuffixSchLibrary + "." + SourceFileExtSchLibraryV5);
                        if (schLibDoc == null)
                        {
                            schLibDoc = CreateDocument(project, Path.GetDirectoryName(fileName) + @"\" + Path.GetFileNameWithoutExtension(fileName) + SourceFileSuffixSchLibrary + "." + SourceFileExtSchLibraryV5Ex);
                        }

                        if (schLibDoc != null)
                        {
                            schLibDoc.DstFileName = GetDocumentUniqueName(project, schLibDoc);
                            project.AddDocument(schLibDoc);
                            var schLibDocLoader = CreateDocumentLoader(schLibDoc);
                            loaders.Add(schLibDocLoader);
                        }
                    }

                    // Counts only the top-level file, not the companions created above.
                    Handler_StatusHelper.PercentIncSafe(fullLoadStatus, 1);
                }
            }

            // Load Projects
            foreach (var loader in loaders.OfType<ProjectLoader>())
            {
                // Projects are loaded first, so they are already filled in when later phases set
                // their root schematic.
                LoadDocument(loader, buildStatus);
                Handler_StatusHelper.PercentIncSafe(fullLoadStatus, 1);
            }

            // Load SchV5Documents and establish root documents
            foreach (var loader in loaders.OfType<SchematicsV5Loader>())
            {
                var success = LoadDocument(loader, buildStatus);
                Handler_StatusHelper.PercentIncSafe(fullLoadStatus, 1);
                if (success)
                {
                    var schematicDoc = loader.Document as SchV5Document;
                    // The schematic becomes the root of the V5 project whose DstFileName equals
                    // its own, for example "amp" matches "amp". That holds for companions that
                    // kept the project's base name. If no project has that name, nothing is
                    // linked.
                    var projectDoc = projectManager.Project.FindDocument(schematicDoc.DstFileName, typeof(ProV5Document)) as ProV5Document;
                    if (projectDoc != null)
                    {
                        projectDoc.RootSchematicDocument = schematicDoc;
                    }
                }
            }

            // Load SchV6Document and establish root documents
            foreach (var loader in loaders.OfType<SchematicsV6Loader>())
            {
                var success = LoadDocument(loader, buildStatus);
                Handler_StatusHelper.PercentIncSafe(fullLoadStatus, 1);
                if (success)
                {
                    var schematicDoc = loader.Document as SchV6Document;
                    var projectDoc = projectManager.Project.FindDocument(schematicDoc.DstFileName, typeof(ProV6Document)) as ProV6Document;
                    if (projectDoc != null)
                    {
                        projectDoc.RootSchematicDocument = schematicDoc;
                    }
                }
            }

            // Load SchLibV5Documents and establish symbol libraries
            foreach (var loader in loaders.OfType<SymbolLibraryV5Loader>())
            {
                // Cache libraries are loaded after the schematics so that the schematic documents
                // they attach to are already in place.
                var success = LoadDocument(loader, buildStatus);
                Handler_StatusHelper.PercentIncSafe(fullLoadStatus, 1);
                if (success)
                {
                    var symbolLibraryDoc = loader.Document as SchLibDocument;
                    // The text before "-cache" names the owning schematic, for example "amp-cache"
                    // gives "amp". An index of 0 means the name has no base part, so it is
                    // skipped. An index of -1 means the suffix is missing, so it is also skipped.
                    var cacheIndex = symbolLibraryDoc.DstFileName.IndexOf(SourceFileSuffixSchLibrary);
                    if (cacheIndex > 0)
                    {
                        var project = projectManager.Project.FindDocument(symbolLibraryDoc.DstFileName.Substring(0, cacheIndex), typeof(SchV5Document)) as SchV5Document;
                        if (project != null)
                        {
                            project.SymbolsSchLibDocument = symbolLibraryDoc;
                        }
                    }
                }
            }

            // Load SchLibV6Documents
            foreach (var loader in loaders.OfType<SymbolLibraryV6Loader>().Where(l => !(l is SchematicsV6Loader)))
            {
                // The filter keeps any loader that is also a SchematicsV6Loader, already run in
                // its own phase, from loading a second time.
                LoadDocument(loader, buildStatus);
                Handler_StatusHelper.PercentIncSafe(fullLoadStatus, 1);
            }

            foreach (var loader in loaders.OfType<PCB.BoardLoader>())
            {
                // Boards and footprint libraries load last. No links are made for them in this
                // method.
                LoadDocument(loader, buildStatus);
                Handler_StatusHelper.PercentIncSafe(fullLoadStatus, 1);
            }

            foreach (var loader in loaders.OfType<PCB.PCBLibraryLoader>())
            {
                LoadDocument(loader, buildStatus);
                Handler_StatusHelper.PercentIncSafe(fullLoadStatus, 1);
            }

            // Closes the overall bar even when the increments do not exactly add up to the begun
            // total.
            Handler_StatusHelper.PercentEndSafe(fullLoadStatus);
        }

        public override void ImportLoaded(string outputDir, IHandler_Status fullImportStatus, IHandler_Status importStatus)
        {
            Handler_StatusHelper.PercentClearSafe(fullImportStatus);
            // Only the overall import status is cleared here. The project manager runs the import
            // and drives both status handlers.
            projectManager.ImportProjects(outputDir, fullImportStatus, importStatus);
        }

        public override void ClearLoaded()
        {
            projectManager.Clear();
        }

        #region Private methods

        protected override string Get_Name_Impl()
        {
            return "KiCad";
        }

        protected override string Get_Description_Impl()
        {
            return "KiCad Design Files";
        }

        protected override string GetDocKindForDocument_Impl(string argFilePath)
        {
            // Every importable file, including schematics, libraries, boards and footprints,
            // reports the same "KICAD_File" kind. Files that are not importable report an empty
            // string.
            if (this.CanImportFile(argFilePath))
            {
                return "KICAD_File";
            }

            return string.Empty;
        }

        protected override bool CanImportFile_Impl(string argFilePath)
        {
            // The file must exist and have one of the handled extensions, compared
            // case-insensitively. This set matches the branches of CreateDocument, so any accepted
            // file can be turned into a document.
            var fileExtension = RemoveDot(Path.GetExtension(argFilePath));
            return File.Exists(argFilePath) &&
                   (StrUtils.SameText(fileExtension, SourceFileExtBoard) ||
                    StrUtils.SameText(fileExtension, SourceFileExtSchLibraryV5) ||
                    StrUtils.SameText(fileExtension, SourceFileExtSchLibraryV5Ex) ||
                    StrUtils.SameText(fileExtension, SourceFileExtSchLibraryV6) ||
                    StrUtils.SameText(fileExtension, SourceFileExtProjectFileV5) ||
                    StrUtils.SameText(fileExtension, SourceFileExtProjectFileV6) ||
                    StrUtils.SameText(fileExtension, SourceFileExtSchematicsV5) ||
                    StrUtils.SameText(fileExtension, SourceFileExtSchematicsV5Ex) ||
                    StrUtils.SameText(fileExtension, SourceFileExtSchematicsV6) ||
                    StrUtils.SameText(fileExtension, SourceFileExtPcbLibrary));
        }
        #endregion
    }

    /// <summary>
    /// Adapts a loader's progress events to whole-percent increments on one status handler, which
    /// it begins on a 0 to 100 scale when constructed.
    /// </summary>
    internal class StatusHolder
    {
        IHandler_Status statusHandler;
        int lastPercent;

        public StatusHolder(IHandler_Status statusHandler)
        {
            this.statusHandler = statusHandler;
            Handler_StatusHelper.PercentBeginSafe(this.statusHandler, 100);
        }

        public void ProgressHandler(object sender, ProgressEventArgs e)
        {
            // Truncates to a whole percent. For example, 37 of 200 gives 18.5 and then 18; from a
            // last value of 0 that adds 18, and a later 40 of 200 adds 2 more.
            int nowPercent = (int)(e.TotalProgressed / (float)e.TotalCount * 100.0f);
            int incrementPercent = nowPercent - lastPercent;

            // Only forward moves are reported, so repeated or falling progress values never move
            // the bar back or count twice.
            if (incrementPercent > 0)
            {
                Handler_StatusHelper.PercentIncSafe(statusHandler, incrementPercent);
                lastPercent = nowPercent;
            }
        }
    }

    /// <summary>
    /// Import options, backed by the "Importer_KiCad" preferences store. Everything is read in the
    /// constructor and written back only when SavePreferences is called.
    /// </summary>
    public class ImporterOptions
    {
        /// <summary>
        /// Both mode flags are set once, when the object is created, and cannot change afterwards.
        /// </summary>
        public bool InViewerMode { get; } = KiCad.ImporterUtils.IsKiCadViewer();
        public bool InNoGuiMode { get; } = KiCad.ImporterUtils.InNoGuiMode();
        
        public ILogReportOption ReportOption { get; set; }
        public bool ForcePassivePinTypes { get; set; }
        public bool RecognizePowerPorts { get; set; }
        public bool UseKiCadColors { get; set; }
            
        private PreferencesManager PreferencesManager { get; set; }

        /// <summary>
        /// Section and key names used in the preferences store. Renaming any of them makes
        /// previously saved values unreachable, and the defaults in LoadPreferences are used
        /// instead.
        /// </summary>
        string sectionNameLog = "Log";
        string sectionNamePCB = "PCB";
        string sectionNameSCH = "SCH";
        string paramNameLogAllErrors = "LogAllErrors";
        string paramNameLogAllWarning = "LogAllWarnings";
        string paramNameLogAllEvents = "LogAllEvents";
        string paramNameForcePassivePinTypes = "ForcePassivePinTypes";
        string paramNameRecognizePowerPorts = "RecognizePowerPorts";
        string paramNameUseKiCadColors = "UseKiCadColors";

        string paramNameDontShowWarningTooManyMechanicalLayers = "DontShowWarningTooManyMechanicalLayers";
        public bool DontShowWarningTooManyMechanicalLayers { get; set; }
 
        /// <summary>
        /// Each key in this section is a board layer name, and its value is a layer string that
        /// LayerUtilites parses.
        /// </summary>
        string sectionNameBoardLayerMap = "BoardLayerMap";
        public Dictionary<string, global::PCB.V7_Layer> BoardLayerMap { get; private set; }

        string paramNameFont = "Font";
        public string FontName { get; set; }

        public ImporterOptions()
        {
            // The order matters: LoadPreferences writes into ReportOption, reads through
            // PreferencesManager, and fills BoardLayerMap, so all three must exist before it runs.
            ReportOption = new LogReportOption();
            PreferencesManager = new PreferencesManager(IClientHelper.GetClientAPI(GlobalVars.Client), "Importer_KiCad");
            BoardLayerMap = new Dictionary<string, global::PCB.V7_Layer>();
            LoadPreferences();
        }

        public void LoadPreferences()
        {
            ReportOption.Set_LogAllErrors(PreferencesManager.ReadBool(sectionNameLog, paramNameLogAllErrors, true));
            ReportOption.Set_LogAllWarnings(PreferencesManager.ReadBool(sectionNameLog, paramNameLogAllWarning, true));
            ReportOption.Set_LogAllEvents(PreferencesManager.ReadBool(sectionNameLog, paramNameLogAllEvents, false));

            // In viewer mode, passive pin types and KiCad colours are always on and the stored
            // values are ignored. SavePreferences writes whatever the properties hold at the time
            // it is called.
            if (InViewerMode)
            {
                ForcePassivePinTypes = true;
                UseKiCadColors = true;
            }
            else
            {
                ForcePassivePinTypes = PreferencesManager.ReadBool(sectionNameSCH, paramNameForcePassivePinTypes, true);
                UseKiCadColors = PreferencesManager.ReadBool(sectionNameSCH, paramNameUseKiCadColors, true);
            }

            // When a key is missing, the defaults apply: power-port recognition on, the
            // mechanical-layer warning shown, and the named font.
            RecognizePowerPorts = PreferencesManager.ReadBool(sectionNameSCH, paramNameRecognizePowerPorts, true);
            DontShowWarningTooManyMechanicalLayers = PreferencesManager.ReadBool(sectionNamePCB, paramNameDontShowWarningTooManyMechanicalLayers, false);
            FontName = PreferencesManager.ReadString(sectionNamePCB, paramNameFont, "Gill Sans MT Condensed");
            LoadLayersMapping();
        }

        public void SavePreferences()
        {
            PreferencesManager.WriteBool(sectionNameLog, paramNameLogAllErrors, ReportOption.Get_LogAllErrors());
            PreferencesManager.WriteBool(sectionNameLog, paramNameLogAllWarning, ReportOption.Get_LogAllWarnings());
            PreferencesManager.WriteBool(sectionNameLog, paramNameLogAllEvents, ReportOption.Get_LogAllEvents());
            PreferencesManager.WriteBool(sectionNameSCH, paramNameForcePassivePinTypes, ForcePassivePinTypes);
            PreferencesManager.WriteBool(sectionNameSCH, paramNameRecognizePowerPorts, RecognizePowerPorts);
            PreferencesManager.WriteBool(sectionNameSCH, paramNameUseKiCadColors, UseKiCadColors);
            PreferencesManager.WriteBool(sectionNamePCB, paramNameDontShowWarningTooManyMechanicalLayers, DontShowWarningTooManyMechanicalLayers);
            PreferencesManager.WriteString(sectionNamePCB, paramNameFont, FontName);
            SaveLayersMapping();
        }

        private void LoadLayersMapping()
        {
            // Every stored key is turned into a layer. Values that do not parse give null and are
            // skipped. Existing keys are overwritten, and keys that are not stored are left alone.
            IEnumerable<string> paramNames = PreferencesManager.GetParamNames(sectionNameBoardLayerMap);
            foreach (var paramName in paramNames)
            {
                var layerValue = PCB.LayerUtilites.StringToLayer(PreferencesManager.ReadString(sectionNameBoardLayerMap, paramName, null));
                // The cast to object makes this a reference null test that ignores any == operator
                // defined for the layer type.
                if ((object)layerValue != null)
                {
                    this.BoardLayerMap[paramName] = layerValue;
                }
            }
        }

        private void SaveLayersMapping()
        {
            // Writes one key per map entry. Keys that are no longer in the map are not removed
            // from the store.
            foreach (var kv in BoardLayerMap)
            {
                string pName = kv.Key;
                string pValue = PCB.LayerUtilites.LayerToString(kv.Value);
                PreferencesManager.WriteString(sectionNameBoardLayerMap, pName, pValue);
            }
        }
    }
}
