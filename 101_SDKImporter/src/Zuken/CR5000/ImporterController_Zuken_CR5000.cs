/*
 * Plugs the Zuken CR-5000 importer into the host's importer framework. The constructor registers
 * the two document kinds that drive file recognition and creates the ProjectManager that holds the
 * project and options. LoadDocuments creates and loads one document per file into that project. It
 * then rebuilds the board and footprint layer maps from every document the project holds and
 * stores copies of them as the originals. ImportLoaded and ClearLoaded pass their work to the
 * ProjectManager. Recognition, document kind and document creation all go through DocKindOf, so a
 * file is accepted exactly when a registered kind matches its extension.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CRLib;
using CRLib.PCB;
using DevExpress.XtraEditors;
using PCB;
using SDKImporter.Utils;
using SDKImporter.Zuken.CR5000.PCB;

namespace SDKImporter.Zuken.CR5000
{
    /// <summary>
    /// The Zuken CR-5000 importer: boards (.pcf) and footprint libraries (.ftf). Loading fills the
    /// project's layer maps with the documents' layers, mapped as the options say.
    /// </summary>
    public class ImporterController_Zuken_CR5000 : ImporterController
    {
        public const string SourceFileExtBoard = "pcf";
        public const string SourceFileExtFootprintLibrary = "ftf";

        private readonly ProjectManager projectManager;

        public ImporterController_Zuken_CR5000(ImporterOptions importerOptions)
        {
            // Each kind's extension is a value CreateDocument switches on, so a new kind needs a
            // matching case there.
            DocKinds.Add(new DocKindData("ZUKEN_PCF", "Zuken CR-5000 Board Files (*." + SourceFileExtBoard + ")", SourceFileExtBoard));
            DocKinds.Add(new DocKindData("ZUKEN_FTF", "Zuken CR-5000 Footprint Library Files (*." + SourceFileExtFootprintLibrary + ")", SourceFileExtFootprintLibrary));
            projectManager = new ProjectManager(importerOptions);
        }

        public object ProjectManager
        {
            get { return projectManager; }
        }

        protected override XtraForm CreateDialog(bool showIntro)
        {
            var form = new ImporterWizardForm_Zuken_CR5000(this);
            form.InitWizardController(showIntro);
            return form;
        }

        private DocKindData DocKindOf(string fileName)
        {
            // For "Board.pcf" the extension becomes "pcf"; a file without an extension gives an
            // empty string, which no registered kind has.
            string extension = Path.GetExtension(fileName).TrimStart('.');
            return DocKinds.FirstOrDefault(kind => StrUtils.SameText(kind.Extension, extension));
        }

        private Document CreateDocument(string fileName)
        {
            // Switches on the registered kind's extension rather than the file's, so any spelling
            // that SameText accepted maps to the constant; an unrecognised file gives null and
            // reaches the default branch.
            switch (DocKindOf(fileName)?.Extension)
            {
                case SourceFileExtBoard:
                    return new PCBBoard(fileName);
                case SourceFileExtFootprintLibrary:
                    return new PCBFootprintLibrary(fileName);
                default:
                    throw new ZukenException(string.Format("Unknown document extension: '{0}'.", Path.GetExtension(fileName)));
            }
        }

        public override void LoadDocuments(List<string> fileNames, IHandler_Status fullLoadStatus, IHandler_Status loadStatus, IHandler_Status buildStatus)
        {
            Project project = projectManager.Project;
            Handler_StatusHelper.Set_StatusText1Safe(fullLoadStatus, "Full loading progress :");
            Handler_StatusHelper.PercentBeginSafe(fullLoadStatus, fileNames.Count);
            foreach (string fileName in fileNames)
            {
                // Only the first file names a project that has no name yet; later files and later
                // calls keep that name.
                if (project.Name == null)
                {
                    project.Name = Path.GetFileNameWithoutExtension(fileName);
                }
                Handler_StatusHelper.Set_StatusText1Safe(loadStatus, "Loading " + fileName);
                Document document = CreateDocument(fileName);
                // The document is loaded before it joins the project; if creation or loading
                // throws, the loop stops with earlier documents already added and the progress
                // never ended.
                document.Load();
                project.Documents.Add(document);
                Handler_StatusHelper.PercentIncSafe(fullLoadStatus, 1);
            }
            Handler_StatusHelper.PercentEndSafe(fullLoadStatus);

            // Built from all documents in the project, including those from earlier calls, so each
            // call replaces both maps; the Original properties receive Copy() of the maps as built
            // here.
            project.BoardLayerMap = LayerMap(project.Documents.OfType<PCBBoard>().Select(board => board.Layers), projectManager.Options.BoardLayerMap);
            project.BoardLayerMapOriginal = project.BoardLayerMap.Copy();
            project.FootprintLayerMap = LayerMap(project.Documents.OfType<PCBFootprintLibrary>().Select(library => library.Layers), projectManager.Options.FootprintLayerMap);
            project.FootprintLayerMapOriginal = project.FootprintLayerMap.Copy();
        }

        /// <summary>
        /// One row a layer, in the order the documents name them.
        /// </summary>
        private static LayerMappingDataSource LayerMap(IEnumerable<List<string>> layerLists, Dictionary<string, string> optionsMap)
        {
            var dataSource = new LayerMappingDataSource();
            // Each layer name appears once, and its sort key is the row count at that moment:
            // documents listing [Top, Bottom] and [Top, Inner1] give Top 0, Bottom 1, Inner1 2.
            // Rows start with an empty Melnotro layer before the options map is applied.
            foreach (string layer in layerLists.SelectMany(layers => layers).Distinct())
            {
                dataSource.Add(new LayerMapping { ZukenLayer = layer, MelnotroLayer = string.Empty, ZukenLayerSortKey = dataSource.Count });
            }
            LayerUtilites.ConvertOptionsToLayerMappingDataSource(optionsMap, dataSource);
            return dataSource;
        }

        public override void ImportLoaded(string outputDir, IHandler_Status fullImportStatus, IHandler_Status importStatus)
        {
            projectManager.ImportProjects(outputDir, fullImportStatus, importStatus);
        }

        public override void ClearLoaded()
        {
            projectManager.Clear();
        }

        protected override string Get_Name_Impl()
        {
            return "Zuken CR-5000";
        }

        protected override string Get_Description_Impl()
        {
            return "Imports Zuken CR-5000 boards and footprint libraries.";
        }

        protected override string GetDocKindForDocument_Impl(string argFilePath)
        {
            // An unknown file gives an empty document kind rather than null.
            return DocKindOf(argFilePath)?.DocKind ?? string.Empty;
        }

        protected override bool CanImportFile_Impl(string argFilePath)
        {
            return DocKindOf(argFilePath) != null;
        }
    }
}
