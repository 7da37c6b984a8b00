/*
 * Groups one project's options, state and import flag with its changes watcher and the workspace
 * project it came from. Disposing it also disposes the watcher and clears the reference.
 */
using System;
namespace Melnotro.Har.Core
{

    public class ProjectContainer : IDisposable
    {
        private bool disposed;

        public bool IsImportUnderway { get; private set; }
        public ProjectOptions ProjectOptions { get; set; } = new ProjectOptions();
        public ProjectChangesWatcher ProjectWatcher { get; set; }
        public RT_Workspace.IProject OriginalProject { get; set; }
        public ProjectState ProjectState { get; set; }

        public void SetIsImportUnderway(bool isImportUnderway)
        {
            IsImportUnderway = isImportUnderway;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The watcher is disposed only by an explicit Dispose call, since there is no finalizer
        /// here, and a second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (!disposed)
            {
                if (isDisposing)
                {
                    if(ProjectWatcher!=null)
                    {
                        ProjectWatcher.Dispose();
                        ProjectWatcher = null;
                    }
                }
                disposed = true;
            }
        }
    }


}
