using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Contracts.Extensions
{
    public static class CollectionExtensions
    {
        public static bool ContainsIgnoreCase(this IEnumerable<string> source, string value) =>
            source.Contains(value, StringComparer.OrdinalIgnoreCase);
    }
}
