// Stand-in for Melnotro.Common.Wpf.Extensions.ExceptionExtensions: an exception's message with those of its inner exceptions.
using System;
using System.Collections.Generic;

namespace Melnotro.Common.Wpf.Extensions
{
    public static class ExceptionExtensions
    {
        public static string FlattenMessage(this Exception exception)
        {
            var messages = new List<string>();
            for (var current = exception; current != null; current = current.InnerException)
                messages.Add(current.Message);
            return string.Join(Environment.NewLine, messages);
        }
    }
}
