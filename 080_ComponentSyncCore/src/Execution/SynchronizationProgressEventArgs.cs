using System;

namespace ComponentSync.Core.Execution
{
    /// <summary>
    /// A step of a synchronization; a listener sets Cancel to stop it.
    /// </summary>
    public class SynchronizationProgressEventArgs : EventArgs
    {
        public SynchronizationProgressEventArgs(string status)
        {
            Status = status;
        }

        public string Status { get; }

        public bool Cancel { get; set; }
    }
}
