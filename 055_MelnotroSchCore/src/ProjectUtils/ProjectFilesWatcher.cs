using System;
using System.IO;

namespace Melnotro.Sch.Core.ProjectUtils
{
    /// <summary>
    /// Watches the project folder for documents of the project written on disk by another program:
    /// each such document is marked to be rebuilt (ProjectChangesWatcher.AddDocumentToRebuild).
    /// </summary>
    public class ProjectFilesWatcher : IDisposable
    {
        private readonly ProjectChangesWatcher projectChangesWatcher;
        private FileSystemWatcher watcher;

        public ProjectFilesWatcher(ProjectChangesWatcher projectChangesWatcher)
        {
            this.projectChangesWatcher = projectChangesWatcher;
            var folderPath = Path.GetDirectoryName(projectChangesWatcher.GetProjectData().ProjectFilePath);
            if (Directory.Exists(folderPath))
            {
                watcher = new FileSystemWatcher(folderPath) { IncludeSubdirectories = true };
                watcher.Changed += (sender, e) => DocumentChanged(e.FullPath);
                watcher.EnableRaisingEvents = true;
            }
        }

        public void DocumentChanged(string documentFullPath)
        {
            if (projectChangesWatcher.Contains(documentFullPath))
            {
                projectChangesWatcher.AddDocumentToRebuild(documentFullPath);
            }
        }

        public void Dispose()
        {
            watcher?.Dispose();
            watcher = null;
        }
    }
}
