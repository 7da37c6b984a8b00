/*
 * Serialises each document and the project to JSON files in a working folder, then zips that
 * folder into the export directory. Cleanup deletes and recreates the folder, so calling it after
 * the Create calls would discard their files. Finish names the zip after the last project passed
 * to CreateProject, or "Project" if CreateProject never ran.
 */
using System.IO;
using System.IO.Compression;
using ExportProject.Project;
using ExportProject.Utils;
using Newtonsoft.Json;

namespace ExportProject.Client;

/// <summary>
/// Writes each document as &lt;id&gt;.json and the project as project.json into a working folder,
/// then zips the folder as &lt;project name&gt;.zip.
/// </summary>
public class ZipExporterClient : IExporterClient
{
    private readonly string workFolder;
    private string projectName = "Project";

    public ZipExporterClient(string workFolder)
    {
        this.workFolder = workFolder;
    }

    public void Cleanup()
    {
        if (Directory.Exists(workFolder)) Directory.Delete(workFolder, true);
        Directory.CreateDirectory(workFolder);
    }

    public void CreateDocument(DocumentBase document)
    {
        File.WriteAllText(Path.Combine(workFolder, document.Id + ".json"), JsonConvert.SerializeObject(document));
    }

    public void CreateProject(ProjectDetails project)
    {
        projectName = project.Name;
        File.WriteAllText(Path.Combine(workFolder, "project.json"), JsonConvert.SerializeObject(project));
    }

    public string GetPath()
    {
        return workFolder;
    }

    public string Finish(string exportDir)
    {
        Directory.CreateDirectory(exportDir);
        string zipPath = Path.Combine(exportDir, projectName + ".zip");
        // Any older zip with the same name is deleted first, because ZipFile.CreateFromDirectory
        // throws when the target file already exists.
        if (File.Exists(zipPath)) File.Delete(zipPath);
        ZipFile.CreateFromDirectory(workFolder, zipPath);
        return zipPath;
    }
}
