using System;

namespace Melnotro.Sch.Core.Debug
{
    /// <summary>
    /// Thrown in test mode when an integrity check of the model fails.
    /// </summary>
    public class IntegrityCheckerException : Exception
    {
        public IntegrityCheckerException(string message)
            : base(message)
        { }
    }
}
