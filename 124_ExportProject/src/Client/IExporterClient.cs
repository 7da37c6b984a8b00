using ExportProject.Project;
using ExportProject.Utils;

namespace ExportProject.Client;

/// <summary>
/// Where an export writes its documents and project, and how they are packed for review.
/// </summary>
public interface IExporterClient
{
    /// <summary>
    /// Starts an export from an empty working folder.
    /// </summary>
    void Cleanup();

    void CreateDocument(DocumentBase document);

    void CreateProject(ProjectDetails project);

    /// <summary>
    /// The working folder, where other data files of the export are written.
    /// </summary>
    string GetPath();

    /// <summary>
    /// Packs the export into exportDir and returns the archive's path.
    /// </summary>
    string Finish(string exportDir);
}
