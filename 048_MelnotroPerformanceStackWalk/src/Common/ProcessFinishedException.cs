using System;

namespace Melnotro.Performance
{
    /// <summary>
    /// Thrown when the watched process has exited.
    /// </summary>
    public sealed class ProcessFinishedException : Exception
    {
        public ProcessFinishedException(string message)
            : base(message)
        {
        }
    }
}
