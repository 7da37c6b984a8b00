/*
 * Represents a synchronization's outcome as one of two shared instances. The private constructor
 * allows no others, so results can be compared by reference.
 */
namespace ComponentSync.Core.Execution
{
    public class SynchronizationResult
    {
        public static readonly SynchronizationResult Success = new SynchronizationResult(false);

        public static readonly SynchronizationResult WithErrors = new SynchronizationResult(true);

        private SynchronizationResult(bool errorsOccured)
        {
            ErrorsOccured = errorsOccured;
        }

        public bool ErrorsOccured { get; }
    }
}
