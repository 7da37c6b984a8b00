// Stand-in for the program's Melnotro.Edp.Search.Common.View.Utils exception helpers.
using System;

namespace Melnotro.Edp.Search.Common.View.Utils
{
    public static class ExceptionExtensions
    {
        /// <summary>The message of the innermost exception, which names the cause.</summary>
        public static string GetErrorMessage(this Exception exception)
        {
            while (exception.InnerException != null)
                exception = exception.InnerException;
            return exception.Message;
        }
    }
}
