/*
 * Signals a synchronization stopped by the user, keeping the given exception as the inner one.
 */
using System;

namespace ComponentSync.Core.Execution
{
    public class SynchronizationStoppedByUserException : Exception
    {
        public SynchronizationStoppedByUserException(Exception innerException)
            : base("The synchronization was stopped by the user.", innerException)
        {
        }
    }
}
