/*
 * Downloads a project from the server's projects service as a zip archive, extracts it into a new
 * temporary folder, picks the .PrjPcb file there and opens it in the workspace. Both public entry
 * points run the same steps in order: create the folder, show a loading dialog around the
 * download, locate the project file, then open it. The revision path marks every extracted entry
 * read-only before opening. The copy path instead renames the project file with the revision name
 * as a suffix. Each download builds a new projects client from the discovery service URL and gives
 * it the caller's session id.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Melnotro.Controls.Wpf.Dialogs;
using Melnotro.Sdk.DxpAppServer;
using DXP;
using EDP;

namespace ProjectHistory.Commands
{
    internal static class ProjectCommands
    {
        /// <summary>
        /// ConfigureAwait(true) resumes on the captured context, so hiding the dialog and the
        /// workspace calls that follow run where the caller started.
        /// </summary>
        public static async Task OpenProjectRevisionAsync(string sessionId, string managedProjectGuid, string projectRevisionGuid)
        {
            var projectDirectory = CreateTemporaryDirectory();

            // The dialog is shown before the try block so that finally hides it even if the
            // download or extraction throws. In that case the exception propagates and no project
            // is opened.
            DialogService.ShowLoadingProgressDialog("Downloading project...", "", 0);
            try
            {
                // Download revision to a temporary folder
                await DownloadProjectAsync(sessionId, managedProjectGuid, projectRevisionGuid, projectDirectory).ConfigureAwait(true);
            }
            finally
            {
                DialogService.HideLoadingProgressDialog();
            }

            // Make all downloaded files read-only 
            MakeProjectReadonly(projectDirectory);

            var projectPath = LocateProjectFile(projectDirectory);

            // Open project
            OpenProject(projectPath);
        }

        /// <summary>
        /// The revisionGuids value is passed whole to DownloadProjectReleaseAsync as a single
        /// release id. Unlike a revision, the extracted files stay writable.
        /// </summary>
        public static async Task OpenProjectCopyAsync(string sessionId, string revisionGuids, string revName)
        {
            var projectDirectory = CreateTemporaryDirectory();

            DialogService.ShowLoadingProgressDialog("Downloading project...", "", 0);
            try
            {
                // Download project copy to a temporary folder
                await DownloadProjectCopyAsync(sessionId, revisionGuids, projectDirectory).ConfigureAwait(true);
            }
            finally
            {
                DialogService.HideLoadingProgressDialog();
            }

            var projectPath = LocateProjectFile(projectDirectory);

            // Append revision name to project file name
            if (!String.IsNullOrEmpty(revName))
            {
                // Example: with "Board.PrjPcb" and revName "A/B", the file is moved to
                // "Board-A_B.PrjPcb", because RenameProject turns each character that is invalid
                // in a file name into an underscore.
                projectPath = RenameProject(projectPath, (name) => name + "-" + revName);
            } 

            // Open project
            OpenProject(projectPath);
        }

        /// <summary>
        /// ConfigureAwait(false) lets the extraction continue off the caller's context. The public
        /// caller then resumes on its own context.
        /// </summary>
        private static async Task DownloadProjectAsync(string sessionId, string projectGuid, string vcsRevision, string destinationDirectory)
        {
            var projectsClient = GetProjectsClient();
            projectsClient.SessionID = sessionId;

            // Download project to a temporary folder
            using (var stream = await projectsClient.DownloadWorkingFilesForRevisionAsync(projectGuid, vcsRevision).ConfigureAwait(false))
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Read))
            {
                // The destination is always a newly created, empty folder, so no archive entry
                // collides with an existing file.
                archive.ExtractToDirectory(destinationDirectory);
            }
        }

        private static async Task DownloadProjectCopyAsync(string sessionId, string revisionGuid, string destinationDirectory)
        {
            var projectsClient = GetProjectsClient();
            projectsClient.SessionID = sessionId;

            // Download project to a temporary folder
            using (var stream = await projectsClient.DownloadProjectReleaseAsync(revisionGuid).ConfigureAwait(false))
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Read))
            {
                archive.ExtractToDirectory(destinationDirectory);
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when either the server manager or its discovery service
        /// is null.
        /// </summary>
        private static ProjectsClientSM GetProjectsClient()
        {
            var discoverySvc = EDP.Utils.GetDXPServerManager()?.GetDiscoveryService();
            if (discoverySvc == null)
            {
                throw new InvalidOperationException("Could not obtain DXPServerManager Discovery Service");
            }

            var projectsUrl = discoverySvc.ProjectsServiceUrl();
            return new ProjectsClientSM(projectsUrl);
        }

        /// <summary>
        /// Draws random names under the system temp path until one matches neither a file nor a
        /// directory, then creates that directory.
        /// </summary>
        private static string CreateTemporaryDirectory()
        {
            string temporaryFolder;

            // Create temporary directory
            do
            {
                temporaryFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            } while (Directory.Exists(temporaryFolder) || File.Exists(temporaryFolder));

            Directory.CreateDirectory(temporaryFolder);

            return temporaryFolder;
        }

        /// <summary>
        /// Searches only the top level of the folder and throws when no .PrjPcb file is found. When
        /// there are several, it returns the first whose name starts, ignoring case, with the
        /// focused project's file name. Otherwise it returns the first file in the order GetFiles
        /// gives. Example: with the focused "Main.PrjPcb" and files "Aux.PrjPcb" and "Main.PrjPcb",
        /// it returns the Main path.
        /// </summary>
        private static string LocateProjectFile(string directoryPath)
        {
            // Find project file
            var prjPcbFiles = Directory.GetFiles(directoryPath, "*.PrjPcb");
            if (prjPcbFiles.Length == 0)
            {
                throw new Exception("No *.PrjPcb files found.");
            }

            if (prjPcbFiles.Length > 1)
            {
                var wsp = IClientHelper.GetDXPWorkspace(GlobalVars.Client);
                var curPrj = wsp.DM_FocusedProject();

                var curPrjFileName = Path.GetFileNameWithoutExtension(curPrj.DM_ProjectFileName());
                if (!string.IsNullOrWhiteSpace(curPrjFileName))
                {
                    foreach (var path in prjPcbFiles)
                    {
                        var fileName = Path.GetFileName(path);
                        if (fileName.StartsWith(curPrjFileName, StringComparison.OrdinalIgnoreCase))
                        {
                            return path;
                        }
                    }
                }    
            }

            return prjPcbFiles[0];
        }

        private static void OpenProject(string prjPcbFilePath)
        {
            var wsp = IClientHelper.GetDXPWorkspace(GlobalVars.Client);
            ((IWorkspace)wsp).Internal_DM_OpenProject(prjPcbFilePath, true);
        }

        /// <summary>
        /// Only the name without its extension goes through the transform, so the extension is
        /// kept. File.Move throws if the new path already exists.
        /// </summary>
        private static string RenameProject(string prjFilePath, Func<string, string> oldNameToNewName)
        {
            var dirPath = Path.GetDirectoryName(prjFilePath) ?? String.Empty;
            var fileName = Path.GetFileName(prjFilePath);

            var extension = Path.GetExtension(fileName);
            var name = Path.GetFileNameWithoutExtension(fileName);

            // Apply custom transformation
            name = oldNameToNewName(name);

            // Replace any characters which could be wrong in file name
            foreach (var invalidChar in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(invalidChar, '_');
            }

            var newFilePath = Path.Combine(dirPath, name + extension);

            File.Move(prjFilePath, newFilePath);

            return newFilePath;
        }

        /// <summary>
        /// Covers files and directories at every depth, and OR-ing keeps each entry's existing
        /// attributes.
        /// </summary>
        private static void MakeProjectReadonly(string directoryPath)
        {
            var paths = Directory.GetFileSystemEntries(directoryPath, "*", SearchOption.AllDirectories);
            foreach (var path in paths)
            {
                File.SetAttributes(path, File.GetAttributes(path) | FileAttributes.ReadOnly);
            }
        }
    }
}
