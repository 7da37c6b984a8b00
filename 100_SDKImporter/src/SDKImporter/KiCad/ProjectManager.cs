/*
 * Holds the project being imported and hands each of its documents to the importer for its kind.
 * ImportProjects creates the output folder and records it on the project, where the importers
 * build their destination paths from it. It then walks the documents in order and runs a PCB
 * library, schematic or symbol library importer for each one that can be imported. The overall
 * status advances one step per document, whether it was imported or not.
 */
using System.IO;
using KiCadLib.PCB;
using KiCadLib.SCH;
using PCB;
using SDKImporter.Common;
using SDKImporter.KiCad.PCB;
using SDKImporter.KiCad.SCH;
using SDKImporter.Utils;

namespace SDKImporter.KiCad
{
    /// <summary>
    /// The loaded project and the options it is imported with. Import writes each document that can
    /// be imported into the output folder through the importer of its kind.
    /// </summary>
    public class ProjectManager
    {
        public ProjectManager(ImporterOptions options)
        {
            Options = options;
            Project = new Project();
        }

        public ImporterOptions Options { get; }

        public Project Project { get; private set; }

        /// <summary>
        /// Swaps the loaded project for an empty one and keeps the options.
        /// </summary>
        public void Clear()
        {
            Project = new Project();
        }

        public void ImportProjects(string outputDir, IHandler_Status fullImportStatus, IHandler_Status importStatus)
        {
            Directory.CreateDirectory(outputDir);
            Project.OutputDir = outputDir;
            Handler_StatusHelper.PercentBeginSafe(fullImportStatus, Project.Documents.Count);
            foreach (Document document in Project.Documents)
            {
                if (document.CanImport())
                {
                    var library = document as PCBLibraryDocument;
                    if (library != null)
                    {
                        new PCBLibraryImporter(Project, library, Options).Run(importStatus);
                    }
                    else if (document is SchDocument schematic)
                    {
                        // A schematic document is also a symbol library document, since its
                        // importer passes it to the library importer's constructor. This test must
                        // therefore come before the symbol library test, or schematics would be
                        // imported as libraries only.
                        new SchematicImporter(Project, schematic, Options).Run(importStatus);
                    }
                    else if (document is SchLibDocument symbols)
                    {
                        new SchLibraryImporter(Project, symbols, Options).Run(importStatus);
                    }
                    else
                    {
                        document.LogWarning("Import is not implemented for: " + document.GetType().Name);
                    }
                }
                Handler_StatusHelper.PercentIncSafe(fullImportStatus, 1);
            }
            Handler_StatusHelper.PercentEndSafe(fullImportStatus);
        }
    }
}
