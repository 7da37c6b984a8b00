using System;

namespace Melnotro.Sch.Core.Utils
{
    public static class ExceptionUtils
    {
        /// <summary>
        /// Create an InvalidOperationException with a standard message format.
        /// </summary>
        public static InvalidOperationException CreateInvalidOperationException(string message, object context)
        {
            // The context's runtime type goes into the message, so context must not be null or
            // GetType throws.
            return new InvalidOperationException("Invalid operation: " + message + " on object type=" + context.GetType().FullName);
        }
    }
}
