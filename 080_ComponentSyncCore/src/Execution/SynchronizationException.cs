using System;

namespace ComponentSync.Core.Execution
{
    /// <summary>
    /// A synchronization failed; the message is shown to the user.
    /// </summary>
    public class SynchronizationException : Exception
    {
        public SynchronizationException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
