/*
 * Holds the import options and the current Project, and writes that project's documents to disk
 * while reporting overall progress and each document's name.
 */
using System.IO;
using CRLib;
using PCB;
using SDKImporter.Utils;

namespace SDKImporter.Zuken.CR5000
{
    /// <summary>
    /// The loaded project and the options it is imported with.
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

        public void Clear()
        {
            // The object is replaced rather than emptied, so anyone still holding the old Project
            // keeps its documents.
            Project = new Project();
        }

        /// <summary>
        /// Writes each document into the output folder under its name.
        /// </summary>
        public void ImportProjects(string outputDir, IHandler_Status fullImportStatus, IHandler_Status importStatus)
        {
            // Missing parent folders are created too, and nothing happens if the folder already
            // exists.
            Directory.CreateDirectory(outputDir);
            // The total is the document count and each document adds one, so the bar fills as the
            // loop ends. An exception from Import stops the loop with the bar where it was.
            Handler_StatusHelper.PercentBeginSafe(fullImportStatus, Project.Documents.Count);
            foreach (Document document in Project.Documents)
            {
                Handler_StatusHelper.Set_StatusText1Safe(importStatus, "Importing " + document.Name);
                document.Import(Path.Combine(outputDir, document.Name));
                Handler_StatusHelper.PercentIncSafe(fullImportStatus, 1);
            }
            Handler_StatusHelper.PercentEndSafe(fullImportStatus);
        }
    }
}
